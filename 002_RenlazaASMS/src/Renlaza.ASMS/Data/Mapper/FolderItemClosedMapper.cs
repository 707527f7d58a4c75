/*
 * Maps FolderItemClosedInfo to ASMS_FOLDER_ITEM_CLOSED in the given schema, with the same columns
 * and key as the ASMS_FOLDER_ITEM mapping.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class FolderItemClosedMapper : EntityTypeConfiguration<FolderItemClosedInfo>
    {
        public FolderItemClosedMapper(string schema)
        {
            ToTable("ASMS_FOLDER_ITEM_CLOSED", schema);
            // Every column is part of the key, so each folder, type and item combination is stored
            // at most once.
            HasKey(x => new { x.FolderId, x.Type, x.ItemId });
            Property(x => x.FolderId).HasColumnName("FOLDER_ID");
            Property(x => x.Type).HasColumnName("TYPE_ID");
            Property(x => x.ItemId).HasColumnName("ITEM_ID");
        }
    }
}
