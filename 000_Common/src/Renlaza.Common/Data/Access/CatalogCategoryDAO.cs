using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    /// Acceso a datos de los catalogos (<see cref="CatalogCategoryInfo"/>)
    /// </summary>
    public class CatalogCategoryDAO : BaseDAO<CatalogCategoryInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="CatalogCategoryDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public CatalogCategoryDAO(BaseContext context) : base(context) { }
    }
}
