/*
 * Maps FolderInfo to ASMS_FOLDER in the given schema, keyed on CTG_INDEX; the column names carry
 * CTG_ and FL_ prefixes that differ from the property names.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class FolderMapper : EntityTypeConfiguration<FolderInfo>
    {
        public FolderMapper(string schema)
        {
            ToTable("ASMS_FOLDER", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("CTG_INDEX");
            Property(x => x.Name).HasColumnName("CTG_CAPTION");
            Property(x => x.ParentId).HasColumnName("CTG_PARENT");
            Property(x => x.ImageIndex).HasColumnName("CTG_IMAGEINDEX");
            Property(x => x.Hierarchy).HasColumnName("FL_STR_HIERARCHY");
            Property(x => x.StatusId).HasColumnName("FL_INT_STATUS_ID");
            Property(x => x.ProjectId).HasColumnName("CTG_PROJECT_ID");

            // StatusName has no column here, so loaded folders keep its default value.
            Ignore(x => x.StatusName);
        }
    }
}
