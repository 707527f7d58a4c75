/*
 * Maps the field-value history entity to the ASMS_FIELDS_DATA_HIST table, in the schema passed to
 * the constructor, through EF6 code-first configuration. Each row holds one field's value for one
 * item, item type and baseline. Separate string, int, date, bool and float columns hold the value.
 */
#region

using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase encargada de mapear historico de valores de campos.
    /// </summary>
    internal class FieldHistoryDataMapper: EntityTypeConfiguration<FieldHistoryDataInfo>
    {
        #region Constructores

        /// <summary>
        /// Constructor de la clase FieldHistoryDataMapper.
        /// </summary>
        /// <param name="schema">Esquema de base de datos</param>
        public FieldHistoryDataMapper(string schema)
        {
            ToTable("ASMS_FIELDS_DATA_HIST", schema);

            // The key is the four-column combination, so the same field of the same item can be
            // stored once per baseline; EF uses this anonymous-type order as the key order, for
            // example in Find.
            HasKey(x => new
            {
                x.FieldId,
                x.ItemId,
                x.Type,
                x.BaseLineId
            });

            Property(x => x.FieldId).HasColumnName("FIELD_ID");
            Property(x => x.ItemId).HasColumnName("ITEM_ID");
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.StringValue).HasColumnName("STRING_VALUE");
            Property(x => x.IntValue).HasColumnName("INT_VALUE");
            Property(x => x.DateValue).HasColumnName("DATE_VALUE");
            Property(x => x.BoolValue).HasColumnName("BOOL_VALUE");
            Property(x => x.FloatValue).HasColumnName("FLOAT_VALUE");
            Property(x => x.Name).HasColumnName("FIELD_NAME");
            Property(x => x.FieldType).HasColumnName("FIELD_TYPE_ID");
            Property(x => x.BaseLineId).HasColumnName("BASELINE_ID");

            // The properties below get no column, so EF neither reads nor writes them and they
            // keep their defaults on loaded rows.
            Ignore(x => x.Identifier);
            Ignore(x => x.Description);
            Ignore(x => x.Mandatory);
            Ignore(x => x.Visible);
            Ignore(x => x.Enable);
            Ignore(x => x.Order);
            Ignore(x => x.CatalogId);
            Ignore(x => x.InputStream);
        }

        #endregion
    }
}
