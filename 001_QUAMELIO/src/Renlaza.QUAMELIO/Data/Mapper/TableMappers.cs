/*
 * Configures Entity Framework 6 mappings that bind two entity types to tables, with each table
 * placed in the schema passed to its mapper's constructor.
 */
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    #region ARANDAPRO PROJECT MAPPERS

    internal class EventSelfOpenedMapper : EntityTypeConfiguration<EventSelfOpenedInfo>
    {
        public EventSelfOpenedMapper(string schema)
        {
            ToTable("QUAMELIO_EVENT_RELATED", schema);
            // The key combines parent, child and cause, so the same two events can be linked more
            // than once if each link has a different cause.
            HasKey(x => new { x.ParentId, x.ChildId, x.TypeId });
            Property(x => x.ParentId).HasColumnName("EVE_FATHER_ID");
            Property(x => x.ChildId).HasColumnName("EVE_CHILD_ID");
            Property(x => x.TypeId).HasColumnName("EVE_CAUSE");

            Property(x => x.UserId).HasColumnName("EVE_AUTHOR");
            Property(x => x.Created).HasColumnName("EVE_DATE");
        }
    }

	internal class ItemIdsMapper : EntityTypeConfiguration<ItemIdsInfo>
    {
        public ItemIdsMapper(string schema)
        {
            ToTable("QUAMELIO_ITEM_IDS", schema);
            // The key allows one row per project and item type, and ItemId holds the value stored
            // for that pair.
            HasKey(x => new { x.ProjectId, x.Type });
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.ItemId).HasColumnName("ITEM_ID");

        }
    }
	
    #endregion
}
