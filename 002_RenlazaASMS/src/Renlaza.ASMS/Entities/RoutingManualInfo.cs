using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que encapsula los datos de la tabla Enrutamientos_Manuales.
    /// </summary>
    [Serializable]
    public class RoutingManualInfo
    {
        /// <summary>
        /// Id principal.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Id del usuario inactivo
        /// </summary>
        public int UserInactive { get; set; }

        /// <summary>
        /// Nombre del usuario inactivo
        /// </summary>
        public string UserInactiveName { get; set; }

        /// <summary>
        /// Id del usuario reeemplazo
        /// </summary>
        public int UserReplace { get; set; }

        /// <summary>
        /// Nombre del usuario reeemplazo
        /// </summary>
        public string UserReplaceName { get; set; }

        /// <summary>
        /// Id de la causa por la que se realiza el enrutamiento
        /// </summary>
        public int CauseId { get; set; }

        /// <summary>
        /// Nombre de la causa por la que se realiza el enrutamiento
        /// </summary>
        public string CauseName { get; set; }

        /// <summary>
        /// Fecha que se realiza el enrutamiento.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Id del usuario que realiza el enrutamiento.
        /// </summary>
        public int? CreateUser { get; set; }

        /// <summary>
        /// Id del caso que se enrutara
        /// </summary>
        public int CaseId { get; set; }

        /// <summary>
        /// Tipo del caso que se enrutara
        /// </summary>
        public RenlazaType CaseType { get; set; }
    }
}
