/*
 * Maps the entity linking an event to a CI onto QUAMELIO_EVENT_CI_DW in the caller's schema.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class EventCIDWMapper : EntityTypeConfiguration<EventCIDWInfo>
    {
        public EventCIDWMapper(string schema)
        {
            ToTable("QUAMELIO_EVENT_CI_DW", schema);

            // Only the event and CI ids form the key, so EF tracks at most one row per pair;
            // unlike the other relation mappers, TypeId and Created are ordinary columns.
            HasKey(x => new { x.ParentId, x.ChildId });

            Property(x => x.ParentId).HasColumnName("EVE_ID");
            Property(x => x.ChildId).HasColumnName("CI_ID");
            // TypeId reads CAUSE_ID here, not a relation type column.
            Property(x => x.TypeId).HasColumnName("CAUSE_ID");
            Property(x => x.UserId).HasColumnName("MODIFER_ID");
            Property(x => x.Created).HasColumnName("CREATED");
            Property(x => x.SourceName).HasColumnName("RELATION_SOURCE_NAME");
            Property(x => x.TargetName).HasColumnName("RELATION_TARGET_NAME");
            Property(x => x.UserName).HasColumnName("AUTHOR_NAME");
        }
    }
}
