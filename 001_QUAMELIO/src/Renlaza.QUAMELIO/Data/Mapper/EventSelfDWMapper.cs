/*
 * Maps EventSelfDWInfo rows, which link one event to another, onto QUAMELIO_EVENT_RELATED_DW in
 * the schema given to the constructor. It uses the same properties as the event-item mapping but
 * different column names.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    /// Configures the mapping object between SQL and the model relation of event self relation.
    /// </summary> 
    internal class EventSelfDWMapper :
        EntityTypeConfiguration<EventSelfDWInfo>
    {
        /// <summary>
        /// Initialize the mapping class
        /// </summary> 
        public EventSelfDWMapper(string schema)
        {
            this.ToTable("QUAMELIO_EVENT_RELATED_DW", schema);
            // TypeId is part of the key, so the same parent and child may be linked more than once
            // with different EVE_CAUSE values; for example, (1, 2, 3) and (1, 2, 4) can both
            // exist.
            this.HasKey(p => new { p.ParentId, p.ChildId , p.TypeId });
            this.Property(a => a.ParentId).HasColumnName("EVE_FATHER_ID");
            this.Property(a => a.ChildId).HasColumnName("EVE_CHILD_ID");
            this.Property(a => a.TypeId).HasColumnName("EVE_CAUSE");
            this.Property(a => a.UserId).HasColumnName("EVE_AUTHOR");
            this.Property(a => a.Created).HasColumnName("EVE_DATE");
            this.Property(a => a.SourceName).HasColumnName("RELATION_SOURCE_NAME");
            this.Property(a => a.TargetName).HasColumnName("RELATION_TARGET_NAME");
            this.Property(a => a.UserName).HasColumnName("AUTHOR_NAME");
        }
    }
}
