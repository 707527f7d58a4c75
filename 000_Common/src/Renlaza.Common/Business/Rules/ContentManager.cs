using System.Linq;
using System.Linq.Dynamic.Core;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;
using SortDirectionCode = Renlaza.ASMS.Entities.SortDirectionCode;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Gestor de contenidos: las carpetas de cada aplicacion (tabla AFW_FOLDERS), donde estan sus tableros y reportes.
    /// Las carpetas se leen con SQL: el modelo de los contextos ya mapea otra clase de nombre FolderInfo (las carpetas
    /// de ASMS) y Entity Framework no admite dos clases del mismo nombre en un modelo.
    /// </summary>
    public class ContentManager : IContentManager
    {
        private readonly BaseContext context;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ContentManager"/>.
        /// </summary>
        /// <param name="_context">Contexto de base de datos</param>
        public ContentManager(BaseContext _context)
        {
            context = _context;
        }

        /// <inheritdoc />
        public SearchResult<FolderInfo> SearchFolder(SearchExpression<FolderInfo> search)
        {
            var query = context.Database
                .SqlQuery<FolderInfo>("SELECT FOLD_ID AS Id, FOLD_PARENT_ID AS ParentId, FOLD_APPLICATION_ID AS Application FROM AFW_FOLDERS")
                .ToList().AsQueryable().Where(search.Expression);
            if (!string.IsNullOrEmpty(search.ColumnOrder))
            {
                query = query.OrderBy(search.ColumnOrder + (search.SortDirection == SortDirectionCode.Asc ? "" : " descending"));
                if (search.PageSize > 0)
                {
                    query = query.Skip(search.StartIndex).Take(search.PageSize);
                }
            }
            return new SearchResult<FolderInfo> { Data = query.ToList() };
        }
    }
}
