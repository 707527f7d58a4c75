namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Etapas de ejecución de los enrutamientos.
    /// </summary>
    public enum RoutingStage
    {
        /// <summary>
        /// Creado.
        /// </summary>
        Create = 1,

        /// <summary>
        /// Pendiente de enrutar.
        /// </summary>
        PendingRouting = 2,

        /// <summary>
        /// En ejecución.
        /// </summary>
        OnExecution = 3,

        /// <summary>
        /// Ejecutado.
        /// </summary>
        Executed = 4
    }
}
