namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Etapas del ciclo de vida de los servicios (comportamiento de los estados).
    /// </summary>
    public enum ServiceStage
    {
        /// <summary>
        /// En operación.
        /// </summary>
        Operation = 1
    }
}
