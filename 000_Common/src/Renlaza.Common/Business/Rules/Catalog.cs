/*
 * Manages catalogs and their values through two data-access objects: catalog calls go to the
 * category DAO and value calls to the values DAO, mostly as single delegations. The database
 * context is held only so Delete can remove a catalog's values and the catalog itself in one
 * transaction. Searches pass the expression, ordering and paging straight through and return only
 * the page of data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Data.Access;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Catalogos y sus valores (tablas AFW_CATALOGS y AFW_CATALOG_VALUES).
    /// </summary>
    public class Catalog : ICatalog
    {
        /// <summary>
        /// Used only to open the transaction in Delete.
        /// </summary>
        private readonly BaseContext context;
        private readonly Lazy<CatalogCategoryDAO> lazyModuleCategory;
        private readonly Lazy<CatalogValuesDAO> lazyModuleValues;

        /// <summary>
        /// Each DAO is built on first access through its Lazy, so a call that touches only catalogs
        /// never creates the values DAO, and the reverse.
        /// </summary>
        private CatalogCategoryDAO moduleCategory => lazyModuleCategory.Value;

        private CatalogValuesDAO moduleValues => lazyModuleValues.Value;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Catalog"/>.
        /// </summary>
        /// <param name="_context">Contexto de base de datos</param>
        /// <param name="_lazyModuleCategory">Acceso a los catalogos</param>
        /// <param name="_lazyModuleValues">Acceso a los valores</param>
        public Catalog(BaseContext _context, Lazy<CatalogCategoryDAO> _lazyModuleCategory, Lazy<CatalogValuesDAO> _lazyModuleValues)
        {
            context = _context;
            lazyModuleCategory = _lazyModuleCategory;
            lazyModuleValues = _lazyModuleValues;
        }

        /// <inheritdoc />
        public CatalogCategoryInfo Get(int id)
        {
            return moduleCategory.GetObject(id);
        }

        /// <inheritdoc />
        public SearchResult<CatalogCategoryInfo> Search(SearchExpression<CatalogCategoryInfo> search)
        {
            int count;
            // The DAO's total row count is discarded; the result carries only the requested page,
            // so callers cannot get the total from it.
            return new SearchResult<CatalogCategoryInfo> { Data = moduleCategory.List(search.Expression, search.ColumnOrder, search.SortDirection, search.StartIndex, search.PageSize, out count) };
        }

        /// <inheritdoc />
        public CatalogCategoryInfo Create(CatalogCategoryInfo item)
        {
            moduleCategory.Add(item);
            return item;
        }

        /// <inheritdoc />
        public CatalogCategoryInfo Update(CatalogCategoryInfo item)
        {
            moduleCategory.Update(item);
            return item;
        }

        /// <summary>
        /// Elimina un catalogo con sus valores.
        /// </summary>
        /// <param name="id">Identificador</param>
        public void Delete(int id)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // Values are deleted first so the catalog row is never removed while values
                    // still point at it; if either delete throws, the rollback undoes both and the
                    // bare throw passes the original exception on.
                    moduleValues.DeletebyCatalog(id);
                    moduleCategory.Delete(id);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <inheritdoc />
        public List<CatalogValuesInfo> GetValuesByName(string name, CatalogFilter filter)
        {
            return moduleValues.ListbyCatalogName(name, filter);
        }

        /// <inheritdoc />
        public CatalogValuesInfo GetValueByNameAndKey(string name, string key, CatalogFilter filter)
        {
            return moduleValues.GetbyCatalogName(name, key, filter);
        }

        /// <inheritdoc />
        public CatalogValuesInfo GetValue(int catalogId, string value)
        {
            // Exact match on catalog id and value text; returns the first match, or null when none
            // exists.
            return moduleValues.List(x => x.CatalogId == catalogId && x.Value == value).FirstOrDefault();
        }

        /// <inheritdoc />
        public SearchResult<CatalogValuesInfo> SearchValues(SearchExpression<CatalogValuesInfo> search)
        {
            int count;
            return new SearchResult<CatalogValuesInfo> { Data = moduleValues.List(search.Expression, search.ColumnOrder, search.SortDirection, search.StartIndex, search.PageSize, out count) };
        }

        /// <inheritdoc />
        public CatalogValuesInfo CreateValue(CatalogValuesInfo item)
        {
            moduleValues.Add(item);
            return item;
        }

        /// <inheritdoc />
        public CatalogValuesInfo UpdateValue(CatalogValuesInfo item)
        {
            moduleValues.Update(item);
            return item;
        }

        /// <inheritdoc />
        public void DeleteValue(int id)
        {
            moduleValues.Delete(id);
        }
    }
}
