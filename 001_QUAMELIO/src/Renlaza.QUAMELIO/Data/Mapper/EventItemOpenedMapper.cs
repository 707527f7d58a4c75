/*
 * Maps event-to-item links onto QUAMELIO_EVENT_ITEM, using the same column names as the closed
 * mapping but its own table.
 */
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Represents a event vs. opened cause.
    /// </summary>
    internal class EventItemOpenedMapper : EntityTypeConfiguration<EventItemOpenedInfo>
    {
        public EventItemOpenedMapper(string schema)
        {
            ToTable("QUAMELIO_EVENT_ITEM", schema);
            // ParentId and ChildId form a joint key, so a second row for the same pair clashes
            // with the first.
            HasKey(x => new { x.ParentId, x.ChildId });
            Property(x => x.ParentId).HasColumnName("EVE_ID");
            Property(x => x.ChildId).HasColumnName("ITE_ID");
            Property(x => x.TypeId).HasColumnName("EVE_CAUSE");
            Property(x => x.UserId).HasColumnName("MODIFER_ID");
            Property(x => x.Created).HasColumnName("CREATED");
        }
    }
}
