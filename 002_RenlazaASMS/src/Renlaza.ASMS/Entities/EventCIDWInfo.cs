using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Relación de datawarehouse entre un evento y un activo.
    /// </summary>
    [Serializable]
    public class EventCIDWInfo
    {
        /// <summary>
        /// Identificador del elemento padre.
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// Identificador del elemento hijo.
        /// </summary>
        public int ChildId { get; set; }

        /// <summary>
        /// Identificador del tipo de relación.
        /// </summary>
        public int TypeId { get; set; }

        /// <summary>
        /// Identificador del autor.
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Nombre del autor.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Fecha de creación de la relación.
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Nombre de la relación desde el origen.
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// Nombre de la relación desde el destino.
        /// </summary>
        public string TargetName { get; set; }
    }
}
