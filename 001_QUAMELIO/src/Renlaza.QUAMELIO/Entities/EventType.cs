namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Tipos de eventos: los de las entradas de los registros de eventos que se leen
    /// (mismos valores que <see cref="System.Diagnostics.EventLogEntryType"/>).
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// Error.
        /// </summary>
        Error = 1,

        /// <summary>
        /// Advertencia.
        /// </summary>
        Warning = 2,

        /// <summary>
        /// Información.
        /// </summary>
        Information = 4,

        /// <summary>
        /// Auditoría correcta.
        /// </summary>
        SuccessAudit = 8,

        /// <summary>
        /// Auditoría con error.
        /// </summary>
        FailureAudit = 16
    }
}
