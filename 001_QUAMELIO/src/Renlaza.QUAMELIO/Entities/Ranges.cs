using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Agrupaciones de tipos de elementos.
    /// </summary>
    public static class Ranges
    {
        /// <summary>
        /// Tipos de elementos de trabajo.
        /// </summary>
        public static class WorkItemType
        {
            /// <summary>
            /// Servicio.
            /// </summary>
            public const RenlazaType Service = RenlazaType.Service;
        }
    }
}
