namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipos de dependencia entre tareas.
    /// </summary>
    public enum TaskPredecessorType
    {
        /// <summary>
        /// La tarea inicia cuando termina la predecesora.
        /// </summary>
        FinishStart = 1
    }
}
