namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Tipo de elemento al que aplica un detalle del modelo de costos.
    /// </summary>
    public enum CostModelItemType
    {
        /// <summary>
        /// Item (caso).
        /// </summary>
        Item = 1,

        /// <summary>
        /// Servicio.
        /// </summary>
        Service = 2
    }
}
