using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Última posición conocida de un elemento.
    /// </summary>
    [Serializable]
    public class PositionLastInfo : PositionInfo
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="PositionLastInfo"/>.
        /// </summary>
        public PositionLastInfo()
        {
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="PositionLastInfo"/> con los valores de otra entidad.
        /// </summary>
        /// <param name="item">Entidad de la que se copian los valores.</param>
        public PositionLastInfo(PositionInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
