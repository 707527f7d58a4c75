/*
 * Tells Entity Framework how ServiceAccountingDetailInfo rows are stored: in the
 * QUAMELIO_SERVICE_ACCOUNTING_DETAIL table of the given schema, keyed by Id, with an explicit
 * column name for every mapped property.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    class ServiceAccountingDetailMapper : EntityTypeConfiguration<ServiceAccountingDetailInfo>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ServiceAccountingDetailMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_ACCOUNTING_DETAIL", schema);
            HasKey((x) => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            // The column names of Date and ItemType are not their property names in upper case:
            // they are VALUE_DATE and ITEM_TYPE_ID.
            Property(x => x.Date).HasColumnName("VALUE_DATE");
            Property(x => x.ItemType).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.ServiceId).HasColumnName("SERVICE_ID");
            Property(x => x.Cost).HasColumnName("COST");
            Property(x => x.Price).HasColumnName("PRICE");            
            Property(x => x.Effort).HasColumnName("EFFORT");
        }
    }
}
