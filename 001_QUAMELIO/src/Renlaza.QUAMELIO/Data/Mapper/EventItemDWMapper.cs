/*
 * Maps EventItemDWInfo rows, each linking an event to an item, onto QUAMELIO_EVENT_ITEM_DW in the
 * schema given to the constructor, binding every property to an explicit column name.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    /// Configures the mapping object between SQL and the model relation of event and item.
    /// </summary> 
    internal class EventItemDWMapper :
        EntityTypeConfiguration<EventItemDWInfo>
    {
        /// <summary>
        /// Initialize the mapping class
        /// </summary> 
        public EventItemDWMapper(string schema)
        {
            this.ToTable("QUAMELIO_EVENT_ITEM_DW", schema);
            // The composite key allows one row per event-item pair, so a second row for the same
            // pair violates the key even when its TypeId differs.
            this.HasKey(p => new { p.ParentId, p.ChildId });
            this.Property(a => a.ParentId).HasColumnName("EVE_ID");
            this.Property(a => a.ChildId).HasColumnName("ITE_ID");
            this.Property(a => a.TypeId).HasColumnName("EVE_CAUSE");
            // Column names must match the table exactly as written here, including MODIFER_ID.
            this.Property(a => a.UserId).HasColumnName("MODIFER_ID");
            this.Property(a => a.Created).HasColumnName("CREATED");
            this.Property(a => a.SourceName).HasColumnName("RELATION_SOURCE_NAME");
            this.Property(a => a.TargetName).HasColumnName("RELATION_TARGET_NAME");
            this.Property(a => a.UserName).HasColumnName("AUTHOR_NAME");
        }
    }
}
