using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Posición del histórico de posiciones de los elementos.
    /// </summary>
    [Serializable]
    public class PositionHistInfo : PositionInfo
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="PositionHistInfo"/>.
        /// </summary>
        public PositionHistInfo()
        {
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="PositionHistInfo"/> con los valores de otra entidad.
        /// </summary>
        /// <param name="item">Entidad de la que se copian los valores.</param>
        public PositionHistInfo(PositionInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
