using System;
using System.Collections.Generic;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Listado de valores de preguntas
    /// </summary>
    [Serializable]
    public class FieldDataList
    {
        /// <summary>
        /// Campos contenidos en la Lista
        /// </summary>
        public List<FieldDataInfo> Fields;

        /// <summary>
        /// Gets or sets the additional string.
        /// </summary>
        /// <value>The additional string.</value>
        public string AdditionalString { get; set; }

        /// <summary>
        /// Gets or sets the additional date.
        /// </summary>
        /// <value>The additional date.</value>
        public DateTime AdditionalDate { get; set; }

        /// <summary>
        /// Gets or sets the additional int.
        /// </summary>
        /// <value>The additional int.</value>
        public short AdditionalInt { get; set; }

        /// <summary>
        /// Gets or sets the additional float.
        /// </summary>
        /// <value>The additional float.</value>
        public short AdditionalFloat { get; set; }

        /// <summary>
        /// Gets or sets the additional bool.
        /// </summary>
        /// <value>The additional bool.</value>
        public int AdditionalBool { get; set; }

        /// <summary>
        /// Inicializa la lista
        /// </summary>
        public FieldDataList()
        {
            // The parameterless constructor always leaves Fields non-null and empty.
            Fields = new List<FieldDataInfo>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldDataList"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public FieldDataList(List<FieldDataInfo> list)
        {
            // The list is stored as given, not copied, so later changes made through either
            // reference are visible to both. A null list is accepted, and every lookup then finds
            // nothing.
            Fields = list;
        }

        #region Métodos privados

        /// <summary>
        /// Obtiene un dato indicado del identificador de campo
        /// </summary>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        private FieldDataInfo GetItem(int fieldId)
        {
            FieldDataInfo f = null;
            // Fields is a public field and can be null; lookups then return null instead of
            // throwing. List.Find returns only the first match, so a later entry with the same
            // FieldId is never reached by any getter or setter.
            if (Fields != null)
                f = Fields.Find(x => x.FieldId == fieldId);

            return f;
        }

        /// <summary>
        /// Obtiene un dato indicado del identificador
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        private FieldDataInfo GetItem(string identifier)
        {
            FieldDataInfo f = null;
            // Identifier is compared with string equality, which is ordinal and case-sensitive. A
            // null identifier matches the first field whose Identifier is null.
            if (Fields != null)
                f = Fields.Find(x => x.Identifier == identifier);

            return f;
        }
        #endregion

        #region Metodos Publicos

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns></returns>
        public object GetValue(string identifier)
        {
            // Returns a boxed value chosen by FieldType, or null when no field matches. A found
            // field whose typed value is null also gives null, so the two cases cannot be told
            // apart.
            object value = null;
            FieldDataInfo field = GetItem(identifier);
            if (field != null)
            {
                switch (field.FieldType)
                {
                    case FieldType.List:
                        value = field.StringValue;
                        break;
                    case FieldType.LongText:
                        value = field.StringValue;
                        break;
                    case FieldType.File:
                        value = field.StringValue;
                        break;
                    case FieldType.CatalogList:
                        value = field.StringValue;
                        break;
                    case FieldType.CatalogTree:
                        value = field.StringValue;
                        break;
                    case FieldType.Datetime:
                    case FieldType.Date:
                    case FieldType.Time:
                        value = field.DateValue;
                        break;
                    // Numeric, Decimal and Currency are all read from FloatValue; this method
                    // never reads IntValue.
                    case FieldType.Numeric:
                    case FieldType.Decimal:
                    case FieldType.Currency:
                        value = field.FloatValue;
                        break;
                    case FieldType.CheckBox:
                        value = field.BoolValue;
                        break;
                    // Types not listed fall back to StringValue, the same as List, LongText, File,
                    // CatalogList and CatalogTree above.
                    default:
                        value = field.StringValue;
                        break;
                }
            }
            return value;
        }
        #region Obtener Datos por Identificador

        /// <summary>
        /// Obtiene un Dato String
        /// </summary>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        public string GetString(int fieldId)
        {
            // Unlike the other getters, a missing field yields an empty string, not null. A found
            // field can still return null when its StringValue is null.
            string text = "";
            FieldDataInfo field = GetItem(fieldId);
            if (field != null)
                text = field.StringValue;
            return text;
        }

        /// <summary>
        /// Obtiene un Dato String.
        /// </summary>
        /// <param name="identifier">El identificador.</param>
        /// <returns></returns>
        public string GetString(string identifier)
        {
            string text = "";
            FieldDataInfo field = GetItem(identifier);
            if (field != null)
                text = field.StringValue;
            return text;
        }

        /// <summary>
        /// Obtiene un Dato Fecha
        /// </summary>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        public DateTime? GetDate(int fieldId)
        {
            // Null means either that no field matched or that the matching field has no date.
            DateTime? date = null;
            FieldDataInfo field = GetItem(fieldId);
            if (field != null)
                date = field.DateValue;
            return date;
        }

        /// <summary>
        /// Obtiene un Dato Fecha.
        /// </summary>
        /// <param name="identifier">El identificador.</param>
        /// <returns></returns>
        public DateTime? GetDate(string identifier)
        {
            DateTime? date = null;
            FieldDataInfo field = GetItem(identifier);
            if (field != null)
                date = field.DateValue;
            return date;
        }

        /// <summary>
        /// Obtiene un Dato Booleano
        /// </summary>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        public bool? GetBool(int fieldId)
        {
            bool? value = null;
            FieldDataInfo field = GetItem(fieldId);
            if (field != null)
                value = field.BoolValue;
            return value;
        }

        /// <summary>
        /// Obtiene un Dato Booleano.
        /// </summary>
        /// <param name="identifier">El identificador.</param>
        /// <returns></returns>
        public bool? GetBool(string identifier)
        {
            bool? value = null;
            FieldDataInfo field = GetItem(identifier);
            if (field != null)
                value = field.BoolValue;
            return value;
        }

        /// <summary>
        /// Obtiene un Dato Decimal.
        /// </summary>
        /// <param name="fieldId">El field id.</param>
        /// <returns></returns>
        public double? GetFloat(int fieldId)
        {
            double? value = null;
            FieldDataInfo field = GetItem(fieldId);
            if (field != null)
                value = field.FloatValue;
            return value;
        }

        /// <summary>
        /// Obtiene un Dato Decimal
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public double? GetFloat(string identifier)
        {
            double? value = null;
            FieldDataInfo field = GetItem(identifier);
            if (field != null)
                value = field.FloatValue;
            return value;
        }

        /// <summary>
        /// Obtiene un Dato Numérico
        /// </summary>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        public int? GetInt(int fieldId)
        {
            int? value = null;
            FieldDataInfo field = GetItem(fieldId);
            if (field != null)
                value = field.IntValue;
            return value;
        }

        /// <summary>
        /// Obtiene un Dato Numerico.
        /// </summary>
        /// <param name="identifier">El identificador.</param>
        /// <returns></returns>
        public int? GetInt(string identifier)
        {
            int? value = null;
            FieldDataInfo field = GetItem(identifier);
            if (field != null)
                value = field.IntValue;
            return value;
        }

        #endregion

        #region Asignar Datos por Identificador

        /// <summary>
        /// Asigna un Dato String.
        /// </summary>
        /// <param name="fieldId">El field id.</param>
        /// <param name="value">El valor.</param>
        public void SetString(int fieldId, string value)
        {
            // Setters only update an existing field, and only the first one that matches. When
            // none matches, the value is silently dropped and no field is added.
            FieldDataInfo field = GetItem(fieldId);
            if (field != null)
                field.StringValue = value;
        }

        /// <summary>
        /// Asigna un Dato String.
        /// </summary>
        /// <param name="identifier">El identificador.</param>
        /// <param name="value">El valor.</param>
        public void SetString(string identifier, string value)
        {
            FieldDataInfo field = GetItem(identifier);
            if (field != null)
                field.StringValue = value;
        }

        /// <summary>
        /// Asigna un Dato Fecha.
        /// </summary>
        /// <param name="fieldId">El field id.</param>
        /// <param name="value">El valor.</param>
        public void SetDate(int fieldId, DateTime? value)
        {
            FieldDataInfo field = GetItem(fieldId);
            if (field != null)
                field.DateValue = value;
        }

        /// <summary>
        /// Asigna un Dato Fecha.
        /// </summary>
        /// <param name="identifier">El identificador.</param>
        /// <param name="value">El valor.</param>
        public void SetDate(string identifier, DateTime? value)
        {
            FieldDataInfo field = GetItem(identifier);
            if (field != null)
                field.DateValue = value;
        }
        /// <summary>
        /// Asigna un Dato Booleano.
        /// </summary>
        /// <param name="fieldId">El field id.</param>
        /// <param name="value">El valor.</param>
        public void SetBool(int fieldId, bool? value)
        {
            FieldDataInfo field = GetItem(fieldId);
            if (field != null)
                field.BoolValue = value;
        }

        /// <summary>
        /// Asigna un Dato Booleano.
        /// </summary>
        /// <param name="identifier">El identificador.</param>
        /// <param name="value">El valor.</param>
        public void SetBool(string identifier, bool? value)
        {
            FieldDataInfo field = GetItem(identifier);
            if (field != null)
                field.BoolValue = value;
        }

        /// <summary>
        /// Asigna un Dato Float.
        /// </summary>
        /// <param name="fieldId">El field id.</param>
        /// <param name="value">El valor.</param>
        public void SetFloat(int fieldId, double? value)
        {
            FieldDataInfo field = GetItem(fieldId);
            if (field != null)
                field.FloatValue = value;
        }

        /// <summary>
        /// Asigna un Dato Float.
        /// </summary>
        /// <param name="identifier">El identificador.</param>
        /// <param name="value">El valor.</param>
        public void SetFloat(string identifier, double? value)
        {
            FieldDataInfo field = GetItem(identifier);
            if (field != null)
                field.FloatValue = value;
        }

        /// <summary>
        /// Asigna un Dato Int.
        /// </summary>
        /// <param name="fieldId">El field id.</param>
        /// <param name="value">El valor.</param>
        public void SetInt(int fieldId, int? value)
        {
            FieldDataInfo field = GetItem(fieldId);
            if (field != null)
                field.IntValue = value;
        }

        /// <summary>
        /// Asigna un Dato Int.
        /// </summary>
        /// <param name="identifier">El identificador.</param>
        /// <param name="value">El valor.</param>
        public void SetInt(string identifier, int? value)
        {
            FieldDataInfo field = GetItem(identifier);
            if (field != null)
                field.IntValue = value;
        }
        #endregion
        #endregion
    }
}
