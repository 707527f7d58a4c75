/*
 * Maps cost model detail entities onto the QUAMELIO_MODEL_VARI table in a schema chosen by the
 * caller. Id is the primary key, and every other property is tied to a differently named column.
 */
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Represents a cost model detail.
    /// </summary>
    internal class CostModelDetailMapper : EntityTypeConfiguration<CostModelDetailInfo>
    {
        /// <summary>
        /// The schema argument goes straight into ToTable, so the same mapping works for whatever
        /// schema the context is built with.
        /// </summary>
        public CostModelDetailMapper(string schema)
        {
            ToTable("QUAMELIO_MODEL_VARI", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("MOD_IDENTITY");
            Property(x => x.ModelId).HasColumnName("MOD_ID");
            Property(x => x.Type).HasColumnName("MOD_TYPE_UNID");
            Property(x => x.Unit).HasColumnName("MOD_VARI");
            Property(x => x.ModelType).HasColumnName("MOD_ID_TYPE");
            Property(x => x.SurchargeId).HasColumnName("MOD_SURCHARGE_ID");
            Property(x => x.Value).HasColumnName("MOD_VALUE");
            Property(x => x.SurchargeName).HasColumnName("MOD_DESCRIPTION");
            Property(x => x.ItemType).HasColumnName("ITEM_TYPE");
        }
    }
}
