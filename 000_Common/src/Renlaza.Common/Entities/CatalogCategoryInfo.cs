namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Catalogo
    /// </summary>
    public class CatalogCategoryInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Tipo
        /// </summary>
        public string Type { get; set; }
    }
}
