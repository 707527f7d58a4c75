using System.Collections.Generic;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Catalogos y sus valores
    /// </summary>
    public interface ICatalog
    {
        /// <summary>
        /// Obtiene un catalogo.
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <returns>Catalogo</returns>
        CatalogCategoryInfo Get(int id);

        /// <summary>
        /// Busca catalogos.
        /// </summary>
        /// <param name="search">Busqueda</param>
        /// <returns>Catalogos encontrados</returns>
        SearchResult<CatalogCategoryInfo> Search(SearchExpression<CatalogCategoryInfo> search);

        /// <summary>
        /// Crea un catalogo.
        /// </summary>
        /// <param name="item">Catalogo</param>
        /// <returns>Catalogo creado</returns>
        CatalogCategoryInfo Create(CatalogCategoryInfo item);

        /// <summary>
        /// Actualiza un catalogo.
        /// </summary>
        /// <param name="item">Catalogo</param>
        /// <returns>Catalogo actualizado</returns>
        CatalogCategoryInfo Update(CatalogCategoryInfo item);

        /// <summary>
        /// Elimina un catalogo.
        /// </summary>
        /// <param name="id">Identificador</param>
        void Delete(int id);

        /// <summary>
        /// Lista los valores de un catalogo por el nombre del catalogo.
        /// </summary>
        /// <param name="name">Nombre del catalogo</param>
        /// <param name="filter">Filtro de valores</param>
        /// <returns>Valores</returns>
        List<CatalogValuesInfo> GetValuesByName(string name, CatalogFilter filter);

        /// <summary>
        /// Obtiene un valor por el nombre del catalogo y la llave del valor.
        /// </summary>
        /// <param name="name">Nombre del catalogo</param>
        /// <param name="key">Llave del valor</param>
        /// <param name="filter">Filtro de valores</param>
        /// <returns>Valor</returns>
        CatalogValuesInfo GetValueByNameAndKey(string name, string key, CatalogFilter filter);

        /// <summary>
        /// Obtiene un valor de un catalogo.
        /// </summary>
        /// <param name="catalogId">Catalogo</param>
        /// <param name="value">Valor</param>
        /// <returns>Valor</returns>
        CatalogValuesInfo GetValue(int catalogId, string value);

        /// <summary>
        /// Busca valores de catalogo.
        /// </summary>
        /// <param name="search">Busqueda</param>
        /// <returns>Valores encontrados</returns>
        SearchResult<CatalogValuesInfo> SearchValues(SearchExpression<CatalogValuesInfo> search);

        /// <summary>
        /// Crea un valor de catalogo.
        /// </summary>
        /// <param name="item">Valor</param>
        /// <returns>Valor creado</returns>
        CatalogValuesInfo CreateValue(CatalogValuesInfo item);

        /// <summary>
        /// Actualiza un valor de catalogo.
        /// </summary>
        /// <param name="item">Valor</param>
        /// <returns>Valor actualizado</returns>
        CatalogValuesInfo UpdateValue(CatalogValuesInfo item);

        /// <summary>
        /// Elimina un valor de catalogo.
        /// </summary>
        /// <param name="id">Identificador del valor</param>
        void DeleteValue(int id);
    }
}
