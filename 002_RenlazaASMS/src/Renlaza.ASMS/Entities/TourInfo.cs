using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Recorrido guiado (tour) de una página.
    /// </summary>
    [Serializable]
    public class TourInfo
    {
        /// <summary>
        /// Identificador del tour.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del tour.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripción del tour.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Indica si el tour está activo (o ya fue revisado por el usuario).
        /// </summary>
        public bool isActive { get; set; }

        /// <summary>
        /// Página en la que se presenta el tour.
        /// </summary>
        public string Page { get; set; }

        /// <summary>
        /// Orden del tour dentro del asistente.
        /// </summary>
        public int? Order { get; set; }
    }
}
