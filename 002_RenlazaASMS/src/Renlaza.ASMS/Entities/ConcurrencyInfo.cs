using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que maneja la concurrencia en los modulos
    /// </summary>
    public class ConcurrencyInfo
    {
        /// <summary>
        /// Constructor de la Clase
        /// </summary>
        public ConcurrencyInfo() { }

        #region Propiedades
        /// <summary>
        /// Identificador del Usuario que esta utilizando el Software
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Tipo del Item que se esta concurriendo (Solicitud, Incidente, Problema, Articulo)
        /// </summary>
        public RenlazaType ItemType { get; set; }

        /// <summary>
        /// Identificador del Item
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// Ultima fecha que se acceso al item por parte del usuario
        /// </summary>
        public DateTime? LastDate { get; set; }

        #endregion
    }
}
