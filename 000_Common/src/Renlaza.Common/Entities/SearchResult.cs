using System.Collections.Generic;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Resultado de una <see cref="SearchExpression{T}"/>
    /// </summary>
    /// <typeparam name="T">Tipo de los registros</typeparam>
    public class SearchResult<T>
    {
        /// <summary>
        /// Registros encontrados
        /// </summary>
        public List<T> Data { get; set; }
    }
}
