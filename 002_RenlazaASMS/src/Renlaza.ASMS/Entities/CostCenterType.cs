namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipos de centros de costo.
    /// </summary>
    public enum CostCenterType
    {
        /// <summary>
        /// Centro de costo.
        /// </summary>
        Cost = 1
    }
}
