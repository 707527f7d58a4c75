using System.Collections.Generic;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Pagina de resultados con el total de registros
    /// </summary>
    /// <typeparam name="T">Tipo de los registros</typeparam>
    public class ListDataInfo<T>
    {
        /// <summary>
        /// Registros de la pagina
        /// </summary>
        public List<T> Data { get; set; }

        /// <summary>
        /// Total de registros
        /// </summary>
        public int Count { get; set; }
    }
}
