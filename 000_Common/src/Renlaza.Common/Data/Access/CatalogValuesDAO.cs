using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    /// Acceso a datos de los valores de catalogo (<see cref="CatalogValuesInfo"/>)
    /// </summary>
    public class CatalogValuesDAO : BaseDAO<CatalogValuesInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="CatalogValuesDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public CatalogValuesDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// Lista los valores de un catalogo por el nombre del catalogo, por su orden.
        /// </summary>
        /// <param name="name">Nombre del catalogo</param>
        /// <param name="filter">Filtro de valores</param>
        /// <returns>Valores</returns>
        public List<CatalogValuesInfo> ListbyCatalogName(string name, CatalogFilter filter)
        {
            return Query(name, filter).OrderBy(x => x.Order).ThenBy(x => x.Value).ToList();
        }

        /// <summary>
        /// Obtiene un valor por el nombre del catalogo y la llave del valor.
        /// </summary>
        /// <param name="name">Nombre del catalogo</param>
        /// <param name="key">Llave del valor</param>
        /// <param name="filter">Filtro de valores</param>
        /// <returns>Valor (null si no existe)</returns>
        public CatalogValuesInfo GetbyCatalogName(string name, string key, CatalogFilter filter)
        {
            return Query(name, filter).FirstOrDefault(x => x.Key == key);
        }

        /// <summary>
        /// Elimina los valores de un catalogo.
        /// </summary>
        /// <param name="catalogId">Catalogo</param>
        public void DeletebyCatalog(int catalogId)
        {
            context.CatalogValues.RemoveRange(context.CatalogValues.Where(x => x.CatalogId == catalogId));
            context.SaveChanges();
        }

        /// <summary>
        /// Valores de los catalogos de un nombre, activos segun el filtro.
        /// </summary>
        private IQueryable<CatalogValuesInfo> Query(string name, CatalogFilter filter)
        {
            var query = context.CatalogValues.Where(x => context.Catalogs.Any(y => y.Id == x.CatalogId && y.Name == name));
            if (filter == CatalogFilter.Active)
            {
                query = query.Where(x => x.Status == 1);
            }
            return query;
        }
    }
}
