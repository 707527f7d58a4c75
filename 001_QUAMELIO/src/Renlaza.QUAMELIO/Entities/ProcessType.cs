namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Tareas programadas de QUAMELIO (identificador de la tarea de la programación).
    /// </summary>
    public enum ProcessType
    {
        /// <summary>
        /// Cálculo de las métricas.
        /// </summary>
        Metric = 2001
    }
}
