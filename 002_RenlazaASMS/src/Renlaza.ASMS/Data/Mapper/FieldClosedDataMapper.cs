using System;
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Delegado que mapea los datos de la interfaz IFieldClosedData y la implementación FieldClosedDataInfo en la tabla ASMS_FIELDS_DATA_CLOSED
    /// </summary>
    internal class FieldClosedDataMapper : EntityTypeConfiguration<FieldClosedDataInfo>
    {
        /// <summary>
        /// Inicializa una instancia de <see cref="FieldClosedDataMapper"/>
        /// </summary>
        /// <param name="schema">Nombre del esquema de Base de datos</param>
        public FieldClosedDataMapper(string schema)
        {
            this.ToTable("ASMS_FIELDS_DATA_CLOSED", schema);

            // The item type is part of the key, so the same field and item id may hold separate
            // values for different item types.
            this.HasKey(x => new { x.FieldId, x.ItemId, x.Type });

            this.Property(x => x.FieldId).HasColumnName("FIELD_ID");
            this.Property(x => x.ItemId).HasColumnName("ITEM_ID");
            this.Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            this.Property(x => x.StringValue).HasColumnName("STRING_VALUE");
            this.Property(x => x.IntValue).HasColumnName("INT_VALUE");
            this.Property(x => x.DateValue).HasColumnName("DATE_VALUE");
            this.Property(x => x.BoolValue).HasColumnName("BOOL_VALUE");
            this.Property(x => x.FloatValue).HasColumnName("FLOAT_VALUE");
            // Unlike in the opened data mapper, these field definition values are stored on each
            // closed row and mapped from the FIELD_ columns, so they load with the data.
            this.Property(x => x.Name).HasColumnName("FIELD_NAME");
            this.Property(x => x.FieldType).HasColumnName("FIELD_TYPE_ID");
            this.Property(x => x.CatalogId).HasColumnName("FIELD_CATALOG_ID");
            this.Property(x => x.Order).HasColumnName("FIELD_ORDER");

            // Ignored members are never read or written.
            this.Ignore(x => x.Identifier);
            this.Ignore(x => x.Description);
            this.Ignore(x => x.Mandatory);
            this.Ignore(x => x.Visible);
            this.Ignore(x => x.Enable);
            this.Ignore(x => x.InputStream);
        }
    }
}
