namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Niveles de riesgo.
    /// </summary>
    public enum RiskLevel
    {
        /// <summary>
        /// Sin datos para evaluar.
        /// </summary>
        NoData = 0,

        /// <summary>
        /// Bajo.
        /// </summary>
        Low = 1,

        /// <summary>
        /// Medio.
        /// </summary>
        Medium = 2,

        /// <summary>
        /// Alto.
        /// </summary>
        High = 3
    }
}
