/*
 * Registers with Entity Framework how ServiceBagInfo is stored in QUAMELIO_SERVICE_BAG within the
 * given schema, keyed on Id. Columns are named explicitly, so a column renamed in the database
 * must be renamed here too.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    class ServiceBagMapper : EntityTypeConfiguration<ServiceBagInfo>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ServiceBagMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_BAG", schema);
            HasKey((x) => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.ServiceId).HasColumnName("SERVICE_ID");
            // Type and ItemType are separate columns, TYPE_ID and ITEM_TYPE_ID.
            Property(x => x.Type).HasColumnName("TYPE_ID");
            Property(x => x.Value).HasColumnName("VALUE");            
            Property(x => x.StartDate).HasColumnName("START_DATE");
            Property(x => x.EndDate).HasColumnName("END_DATE");
            Property(x => x.ItemType).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.State).HasColumnName("STATE_ID");
            Property(x => x.Remaining).HasColumnName("REMAINING");
        }
    }
}
