namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Tamano de pagina de una busqueda (0: todos)
    /// </summary>
    public enum ValueLength
    {
        /// <summary>
        /// Cero
        /// </summary>
        Zero = 0
    }
}
