using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos de datawarehouse de un campo (valor del campo en una fecha).
    /// </summary>
    [Serializable]
    public class FieldDWDataInfo : FieldDataInfo
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="FieldDWDataInfo"/>.
        /// </summary>
        public FieldDWDataInfo()
        {
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="FieldDWDataInfo"/> con los valores de otra entidad.
        /// </summary>
        /// <param name="item">Entidad de la que se copian los valores.</param>
        public FieldDWDataInfo(FieldDataInfo item)
        {
            Generic.CopyValues(item, this);
        }

        /// <summary>
        /// Fecha del registro.
        /// </summary>
        public DateTime? Date { get; set; }
    }
}
