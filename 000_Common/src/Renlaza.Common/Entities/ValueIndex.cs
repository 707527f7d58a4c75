namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Indice inicial de una busqueda
    /// </summary>
    public enum ValueIndex
    {
        /// <summary>
        /// Cero
        /// </summary>
        Zero = 0
    }
}
