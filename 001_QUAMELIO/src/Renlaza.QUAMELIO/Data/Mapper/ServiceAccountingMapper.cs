/*
 * Configures Entity Framework to map ServiceAccountingInfo onto QUAMELIO_SERVICE_ACCOUNTING in the
 * caller's schema, with Id as the single key and each property bound to a named column.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    class ServiceAccountingMapper : EntityTypeConfiguration<ServiceAccountingInfo>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ServiceAccountingMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_ACCOUNTING", schema);
            HasKey((x) => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.ServiceId).HasColumnName("SERVICE_ID");
            Property(x => x.ItemType).HasColumnName("ITEM_TYPE_ID");
            // Count maps to COUNT, and this entity has no date column, unlike the accounting
            // detail mapping.
            Property(x => x.Count).HasColumnName("COUNT");
            Property(x => x.Cost).HasColumnName("COST");
            Property(x => x.Price).HasColumnName("PRICE");
            Property(x => x.Effort).HasColumnName("EFFORT");
        }
    }
}
