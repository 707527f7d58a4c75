/*
 * Maps FormInfo onto ASMS_FORM in the given schema, column by column, with Id as the key.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class FormMapper : EntityTypeConfiguration<FormInfo>
    {
        public FormMapper(string schema)
        {
            ToTable("ASMS_FORM", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.isActive).HasColumnName("IS_ACTIVE");
            Property(x => x.Layout).HasColumnName("LAYOUT");
            Property(x => x.ModelId).HasColumnName("MODEL_ID");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            // The Type property is stored in ITEM_TYPE_ID, so its values are whatever ids that
            // column holds.
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
        }
    }
}
