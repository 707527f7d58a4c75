using System;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos abiertos de pregunta
    /// </summary>
    [Serializable]
    public class FieldOpenedDataInfo : FieldDataInfo
    {
        /// <summary>
        /// Campo de base
        /// </summary>
        public FieldOpenedDataInfo() { }
        /// <summary>
        /// Carga un item en el otro
        /// </summary>
        /// <param name="item">Campo rbierto</param>
        public FieldOpenedDataInfo(FieldDataInfo item)
        {
            Generic.CopyValues(item, this);
        }

    }
}
