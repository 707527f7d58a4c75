namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Orden de un valor de catalogo
    /// </summary>
    public enum ValueOrder
    {
        /// <summary>
        /// Cero
        /// </summary>
        Zero = 0
    }
}
