using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;
using Renlaza.Common;

namespace Renlaza.ASMS.Data.Mapper
{
    using System.Data.Entity.Core.Mapping;

    /// <summary>
    /// Clase que nos permite mapear los clases entidad de ConcurrencyInfo con la base de datos 
    /// </summary>
    internal class ConcurrencyMapper : EntityTypeConfiguration<ConcurrencyInfo>
    {
        /// <summary>
        /// Constructor por defecto del mapper de Concurrency para mapear con la tabla
        /// </summary>
        /// <param name="schema">Esquema en el que se ejecuta</param>
        public ConcurrencyMapper(string schema)
        {
            this.ToTable("ASMS_CONCURRENCY", schema);
            // The key is the triple of user, item type and item. EF treats two rows with the same
            // triple as one entity, so there is at most one LAST_ACCESS per user per item.
            this.HasKey(x => new { x.UserId, x.ItemType, x.ItemId });
            this.Property(x => x.UserId).HasColumnName("USER_ID");
            this.Property(x => x.ItemType).HasColumnName("ITEM_TYPE_ID");
            this.Property(x => x.ItemId).HasColumnName("ITEM_ID");
            // Any change to the column name must match the table in every schema this mapper is
            // built for.
            this.Property(x => x.LastDate).HasColumnName("LAST_ACCESS");
        }
    }
}
