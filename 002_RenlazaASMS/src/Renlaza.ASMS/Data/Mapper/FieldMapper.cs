/*
 * Maps the FieldInfo entity to the ASMS_FIELDS table in the schema passed to the constructor,
 * keyed on the single ID column.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class FieldMapper : EntityTypeConfiguration<FieldInfo>
    {
        public FieldMapper(string schema)
        {
            ToTable("ASMS_FIELDS", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            // Identifier is stored in the CAPTION column, so hand-written SQL must use that name
            // rather than one matching the property.
            Property(x => x.Identifier).HasColumnName("CAPTION");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.ModelId).HasColumnName("MODEL_ID");
            Property(x => x.FieldType).HasColumnName("FIELD_TYPE_ID");
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.Order).HasColumnName("FIELD_ORDER");
            Property(x => x.BuiltinId).HasColumnName("BUILTIN_ID");
            Property(x => x.CatalogId).HasColumnName("CATALOG_ID");
            // IsEditable and IsBuiltin have no columns, so they are never saved and stay at their
            // defaults when fields are loaded.
            Ignore(x => x.IsEditable);
            Ignore(x => x.IsBuiltin);
        }
    }
}
