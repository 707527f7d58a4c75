using Renlaza.ASMS.Entities;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Paginacion y orden de una busqueda
    /// </summary>
    public class PaginationInfo
    {
        /// <summary>
        /// Indice del primer registro
        /// </summary>
        public int StartIndex { get; set; }

        /// <summary>
        /// Tamano de la pagina (0: todos los registros)
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Nombre de la propiedad por la que se ordena
        /// </summary>
        public string ColumnOrder { get; set; }

        /// <summary>
        /// Direccion del ordenamiento
        /// </summary>
        public SortDirectionCode SortDirection { get; set; }
    }
}
