namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Tipos de modelo de costos.
    /// </summary>
    public enum CostModelType
    {
        /// <summary>
        /// Costo.
        /// </summary>
        Cost = 1,

        /// <summary>
        /// Precio.
        /// </summary>
        Price = 2
    }
}
