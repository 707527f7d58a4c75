/*
 * Configures how Entity Framework maps FieldDWDataInfo rows onto the ASMS_FIELDS_DATA_DW table,
 * placed in whatever schema the caller passes in. Each field value is stored with its field
 * metadata (name, type, catalog, order) and spread over typed columns (string, int, date, bool,
 * float).
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="FieldDWDataInfo"/> (datos de datawarehouse de los campos) con la tabla ASMS_FIELDS_DATA_DW.
    /// </summary>
    internal class FieldDWDataMapper : EntityTypeConfiguration<FieldDWDataInfo>
    {
        /// <summary>
        /// Constructor del mapper de FieldDWDataInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public FieldDWDataMapper(string schema)
        {
            ToTable("ASMS_FIELDS_DATA_DW", schema);

            // The four-part key allows one row per field, item, item type and DW_DATE. Rows that
            // share the first three but differ in date are kept apart, and the same holds in the
            // context's change tracker.
            HasKey(x => new { x.FieldId, x.ItemId, x.Type, x.Date });
            Property(x => x.FieldId).HasColumnName("FIELD_ID");
            Property(x => x.ItemId).HasColumnName("ITEM_ID");
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.Date).HasColumnName("DW_DATE");
            Property(x => x.StringValue).HasColumnName("STRING_VALUE");
            Property(x => x.IntValue).HasColumnName("INT_VALUE");
            Property(x => x.DateValue).HasColumnName("DATE_VALUE");
            Property(x => x.BoolValue).HasColumnName("BOOL_VALUE");
            Property(x => x.FloatValue).HasColumnName("FLOAT_VALUE");
            Property(x => x.Name).HasColumnName("FIELD_NAME");
            Property(x => x.FieldType).HasColumnName("FIELD_TYPE_ID");
            Property(x => x.CatalogId).HasColumnName("FIELD_CATALOG_ID");
            Property(x => x.Order).HasColumnName("FIELD_ORDER");

            // These properties have no column, so Entity Framework neither reads nor writes them.
            // Loaded entities leave them at their default values.
            Ignore(x => x.Identifier);
            Ignore(x => x.Description);
            Ignore(x => x.Mandatory);
            Ignore(x => x.Visible);
            Ignore(x => x.Enable);
            Ignore(x => x.InputStream);
        }
    }
}
