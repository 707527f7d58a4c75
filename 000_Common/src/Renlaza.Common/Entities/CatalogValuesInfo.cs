namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Valor de un catalogo
    /// </summary>
    public class CatalogValuesInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Catalogo
        /// </summary>
        public int CatalogId { get; set; }

        /// <summary>
        /// Valor padre
        /// </summary>
        public int? ParentId { get; set; }

        /// <summary>
        /// Llave
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Valor
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Estado (1: activo)
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Orden
        /// </summary>
        public int Order { get; set; }
    }
}
