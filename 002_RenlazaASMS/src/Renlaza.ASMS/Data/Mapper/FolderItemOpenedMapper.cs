/*
 * Maps FolderItemOpenedInfo to ASMS_FOLDER_ITEM in the given schema; its layout matches the
 * ASMS_FOLDER_ITEM_CLOSED mapping.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class FolderItemOpenedMapper : EntityTypeConfiguration<FolderItemOpenedInfo>
    {
        public FolderItemOpenedMapper(string schema)
        {
            ToTable("ASMS_FOLDER_ITEM", schema);
            // All three columns form the key, so a row only records that a folder, type and item
            // link exists, and only once.
            HasKey(x => new { x.FolderId, x.Type, x.ItemId });
            Property(x => x.FolderId).HasColumnName("FOLDER_ID");
            Property(x => x.Type).HasColumnName("TYPE_ID");
            Property(x => x.ItemId).HasColumnName("ITEM_ID");
        }
    }
}
