namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Tipos de detalle de los modelos de costos.
    /// </summary>
    public enum CostModelDetailType
    {
        /// <summary>
        /// Valor fijo.
        /// </summary>
        Fixed = 1,

        /// <summary>
        /// Valor variable.
        /// </summary>
        Variable = 2,

        /// <summary>
        /// Recargo.
        /// </summary>
        Surcharge = 3,

        /// <summary>
        /// Recargo porcentual.
        /// </summary>
        PercentageSurcharge = 4
    }
}
