using System;
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Delegado que mapea los datos de la interfaz IFieldAll y la implementación FieldAllDataInfo con la vista V_ASMS_FIELDS_DATA_ALL en la base de datos
    /// </summary>
    internal class FieldAllDataMapper : EntityTypeConfiguration<FieldAllDataInfo>
    {
        /// <summary>
        /// Inicializa una instancia de <see cref="FieldAllDataMapper"/>
        /// </summary>
        /// <param name="schema">Nombre del esquema de Base de datos</param>
        public FieldAllDataMapper(string schema)
        {
            this.ToTable("V_ASMS_FIELDS_DATA_ALL", schema);

            // Entity Framework needs a key even for a view. Rows sharing FieldId and ItemId
            // resolve to one tracked entity, so the pair must identify a single row.
            this.HasKey(x => new { x.FieldId, x.ItemId });

            this.Property(x => x.FieldId).HasColumnName("FIELD_ID");
            this.Property(x => x.ItemId).HasColumnName("ITEM_ID");
            this.Property(x => x.StringValue).HasColumnName("STRING_VALUE");
            this.Property(x => x.IntValue).HasColumnName("INT_VALUE");
            this.Property(x => x.DateValue).HasColumnName("DATE_VALUE");
            this.Property(x => x.BoolValue).HasColumnName("BOOL_VALUE");
            this.Property(x => x.FloatValue).HasColumnName("FLOAT_VALUE");

            this.Ignore(x => x.Identifier);
            this.Ignore(x => x.Name);
            this.Ignore(x => x.Description);
            this.Ignore(x => x.FieldType);
            this.Ignore(x => x.Mandatory);
            this.Ignore(x => x.Visible);
            this.Ignore(x => x.Enable);
            this.Ignore(x => x.Order);
            this.Ignore(x => x.CatalogId);
            this.Ignore(x => x.InputStream);
            // Unlike in the opened and closed mappers, Type is ignored here, so it is never loaded
            // from the view and keeps its default value.
            this.Ignore(x => x.Type);
        }
    }
}
