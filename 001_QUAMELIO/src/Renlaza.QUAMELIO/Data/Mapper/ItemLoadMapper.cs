/*
 * Maps item load entries onto QUAMELIO_ITEM_LOAD in the caller's schema, storing a load value per
 * project, type, group and user under an Id key.
 */
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Represents a item load.
    /// </summary>
    internal class ItemLoadMapper : EntityTypeConfiguration<ItemLoadInfo>
    {
        public ItemLoadMapper(string schema)
        {
            ToTable("QUAMELIO_ITEM_LOAD", schema);
            // A one-member anonymous type gives the same key as HasKey(x => x.Id).
            HasKey(x => new { x.Id });
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.Type).HasColumnName("TYPE_ID");
            Property(x => x.GroupId).HasColumnName("GROUP_ID");
            Property(x => x.UserId).HasColumnName("USER_ID");
            Property(x => x.Load).HasColumnName("LOAD");
        }
    }
}
