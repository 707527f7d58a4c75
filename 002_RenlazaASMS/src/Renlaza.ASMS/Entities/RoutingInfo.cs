using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que encapsula los datos de la tabla Enrutamientos.
    /// </summary>
    [Serializable]
    public class RoutingInfo
    {
        /// <summary>
        /// Id principal.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Id del usuario que realizará eñl enrutamiento.
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Nombre del usuario que realizará eñl enrutamiento.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Fecha inicial
        /// </summary>
        public DateTime? InitialDate { get; set; }

        /// <summary>
        /// Fecha final
        /// </summary>
        public DateTime? FinalDate { get; set; }

        /// <summary>
        /// Id de la causa.
        /// </summary>
        public int? CauseId { get; set; }

        /// <summary>
        /// Nombre de la causa.
        /// </summary>
        public string CauseName { get; set; }

        /// <summary>
        /// Property que indica si se necesita que el usuario sea notificado.
        /// </summary>
        public int Notify { get; set; }

        /// <summary>
        /// Indica si el usuario será notificado.
        /// </summary>
        public bool IsNotify 
        {
            // Only exactly 1 means notify. Any other value, such as 2 or -1, reads as false,
            // unlike the nonzero rule used for ProjectDeny.
            get{ return this.Notify == 1; }
            // Writes store only 1 or 0, keeping Notify inside the range the getter accepts.
            set { this.Notify = value ? 1 : 0; }
        }

        /// <summary>
        /// Tipo de Balanceo (Manual, Automatica).
        /// </summary>
        public BalanceType? Balance { get; set; }

        /// <summary>
        /// Usuario que creo el Pool.
        /// </summary>
        public int? CreateUser { get; set; }

        /// <summary>
        /// Fecha de creacion.
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// Property que indica si el Pool esta activo.
        /// </summary>
        public int Active { get; set; }

        /// <summary>
        /// Indica si el Pool esta activo.
        /// </summary>
        public bool IsActive
        {
            // Only exactly 1 counts as active. Other nonzero values read as inactive, so data
            // written outside this setter must use 1.
            get { return this.Active == 1; }
            // Writes store only 1 or 0.
            set { this.Active = value ? 1 : 0; }
        }

        /// <summary>
        /// Calendario al cual esta asociado el Pool
        /// </summary>
        public int? CalendarId { get; set; }

        /// <summary>
        /// Turno al cual esta asociado un Pool
        /// </summary>
        public int? ShiftId { get; set; }
    }
}
