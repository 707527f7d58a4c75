namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Estado de una alerta
    /// </summary>
    public enum AlertStatusCode
    {
        /// <summary>
        /// Activada
        /// </summary>
        Activated = 1
    }
}
