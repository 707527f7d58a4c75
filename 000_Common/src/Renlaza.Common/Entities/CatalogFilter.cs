namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Filtro de valores de catalogo
    /// </summary>
    public enum CatalogFilter
    {
        /// <summary>
        /// Solo valores activos
        /// </summary>
        Active
    }
}
