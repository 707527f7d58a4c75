using System;
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Delegado que mapea los datos de la interfaz IField y la implementación FieldBuiltinInfo con la tabla ASMS_FIELDS_BUILTIN en la base de datos
    /// </summary>
    internal class FieldBuiltinMapper : EntityTypeConfiguration<FieldBuiltinInfo>
    {
        /// <summary>
        /// Inicializa una instancia de <see cref="FieldBuiltinMapper"/>
        /// </summary>
        /// <param name="schema">Nombre del esquema de Base de datos</param>
        public FieldBuiltinMapper(string schema)
        {
            this.ToTable("ASMS_FIELDS_BUILTIN", schema);

            this.HasKey(x => x.Id);

            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            // Identifier is read from the CAPTION column, not from a column named like the
            // property.
            this.Property(x => x.Identifier).HasColumnName("CAPTION");
            this.Property(x => x.FieldType).HasColumnName("FIELD_TYPE_ID");
            // Type maps to the item type column and FieldType to the field type column, which the
            // names alone do not show.
            this.Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            this.Property(x => x.CatalogId).HasColumnName("CATALOG_ID");
        }
    }
}
