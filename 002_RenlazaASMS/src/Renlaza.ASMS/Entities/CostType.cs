namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipos de costos.
    /// </summary>
    public enum CostType
    {
        /// <summary>
        /// Ingreso.
        /// </summary>
        Income = 1,

        /// <summary>
        /// Egreso.
        /// </summary>
        Expense = 2
    }
}
