using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Instancia en ejecución de un proceso de negocio.
    /// </summary>
    [Serializable]
    public class ProcessInstanceInfo
    {
        /// <summary>
        /// Identificador de la instancia.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Identificador del proceso.
        /// </summary>
        public int ProcessId { get; set; }

        /// <summary>
        /// Identificador del usuario que inició la instancia.
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Estado del proceso (documento XML).
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Fecha de inicio.
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Fecha de fin.
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Fecha de la última modificación.
        /// </summary>
        public DateTime? ModifiedDate { get; set; }

        /// <summary>
        /// Identificador del usuario que la modificó por última vez.
        /// </summary>
        public int? ModifierId { get; set; }
    }
}
