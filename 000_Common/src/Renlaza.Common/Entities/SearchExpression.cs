using System;
using System.Linq.Expressions;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Busqueda con filtro, paginacion y orden
    /// </summary>
    /// <typeparam name="T">Tipo buscado</typeparam>
    public class SearchExpression<T> : PaginationInfo
    {
        /// <summary>
        /// Filtro
        /// </summary>
        public Expression<Func<T, bool>> Expression { get; set; }
    }
}
