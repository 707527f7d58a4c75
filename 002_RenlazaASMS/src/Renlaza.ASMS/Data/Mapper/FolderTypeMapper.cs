/*
 * Maps FolderTypeInfo to ASMS_FOLDER_TYPE in the given schema, holding one Count for each folder
 * and type pair, which together form the key.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class FolderTypeMapper : EntityTypeConfiguration<FolderTypeInfo>
    {
        public FolderTypeMapper(string schema)
        {
            ToTable("ASMS_FOLDER_TYPE", schema);
            HasKey(x => new { x.FolderId, x.Type });
            Property(x => x.FolderId).HasColumnName("CATY_CATEGORY_ID");
            Property(x => x.Type).HasColumnName("CATY_TYPE_REC_ID");
            Property(x => x.Count).HasColumnName("CATY_COUNT");
        }
    }
}
