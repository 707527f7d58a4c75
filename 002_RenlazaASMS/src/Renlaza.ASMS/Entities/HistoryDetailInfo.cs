using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Entidad que almacena los detalles de los elementos de Notas, para indicar cual fue el cambio que se dio en este
    /// </summary>
    [Serializable]
    public class HistoryDetailInfo
    {
        /// <summary>
        /// Constructor de la columna
        /// </summary>
        public HistoryDetailInfo()
        {
        }

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>The name of the field.</value>
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        /// <value>The old value.</value>
        public string OldValue { get; set; }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public string NewValue { get; set; }
    }
}
