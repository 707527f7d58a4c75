using Renlaza.ASMS.Entities;
using Renlaza.Common.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Administración de los catálogos y sus valores.
    /// </summary>
    public interface ICatalogs
    {
        /// <summary>
        /// Agrega un catálogo.
        /// </summary>
        /// <param name="item">Catálogo</param>
        void Add(CatalogCategoryInfo item);

        /// <summary>
        /// Agrega un valor a un catálogo.
        /// </summary>
        /// <param name="item">Valor del catálogo</param>
        void AddValue(CatalogValuesInfo item);

        /// <summary>
        /// Obtiene un catálogo.
        /// </summary>
        /// <param name="id">Identificador del catálogo</param>
        /// <returns>Catálogo</returns>
        CatalogCategoryInfo GetObject(int id);

        /// <summary>
        /// Actualiza un catálogo.
        /// </summary>
        /// <param name="item">Catálogo</param>
        void Update(CatalogCategoryInfo item);

        /// <summary>
        /// Actualiza un valor de un catálogo.
        /// </summary>
        /// <param name="item">Valor del catálogo</param>
        void UpdateValue(CatalogValuesInfo item);

        /// <summary>
        /// Elimina un catálogo.
        /// </summary>
        /// <param name="id">Identificador del catálogo</param>
        void Delete(int id);

        /// <summary>
        /// Elimina un valor de un catálogo.
        /// </summary>
        /// <param name="id">Identificador del valor</param>
        void DeleteValue(int id);

        /// <summary>
        /// Lista los valores activos de un catálogo por su nombre.
        /// </summary>
        /// <param name="description">Nombre del catálogo</param>
        /// <returns>Lista de valores</returns>
        List<CatalogValuesInfo> List(string description);

        /// <summary>
        /// Lista los catálogos.
        /// </summary>
        /// <returns>Lista de catálogos</returns>
        List<CatalogCategoryInfo> List();

        /// <summary>
        /// Lista los catálogos de un tipo.
        /// </summary>
        /// <param name="type">Tipo del catálogo</param>
        /// <returns>Lista de catálogos</returns>
        List<CatalogCategoryInfo> ListbyType(string type);

        /// <summary>
        /// Lista los valores de un catálogo.
        /// </summary>
        /// <param name="catalogId">Identificador del catálogo</param>
        /// <returns>Lista de valores</returns>
        List<CatalogValuesInfo> ListValues(int catalogId);

        /// <summary>
        /// Obtiene un valor de un catálogo por el nombre del catálogo.
        /// </summary>
        /// <param name="description">Nombre del catálogo</param>
        /// <param name="value">Valor</param>
        /// <returns>Valor del catálogo</returns>
        CatalogValuesInfo GetbyValue(string description, string value);

        /// <summary>
        /// Obtiene un valor de un catálogo por el identificador del catálogo.
        /// </summary>
        /// <param name="catalogId">Identificador del catálogo</param>
        /// <param name="value">Valor</param>
        /// <returns>Valor del catálogo</returns>
        CatalogValuesInfo GetbyValue(int catalogId, string value);

        /// <summary>
        /// Lista los valores de un catálogo para búsquedas.
        /// </summary>
        /// <param name="catalogId">Identificador del catálogo</param>
        /// <returns>Lista de valores</returns>
        List<SearchValue> ListSearchValues(int catalogId);

        /// <summary>
        /// Lista los valores de un catálogo jerárquico para búsquedas.
        /// </summary>
        /// <param name="catalogId">Identificador del catálogo</param>
        /// <returns>Lista de valores con su padre</returns>
        List<SearchValue> ListSearchRecursiveValues(int catalogId);

        /// <summary>
        /// Obtiene el identificador de un valor de un catálogo por el nombre del catálogo; lo crea si no existe.
        /// </summary>
        /// <param name="value">Valor</param>
        /// <param name="catalogName">Nombre del catálogo</param>
        /// <param name="catalogs">Catálogos existentes</param>
        /// <param name="create">Indica si se crea el valor cuando no existe</param>
        /// <returns>Identificador del valor</returns>
        int? GetCatalogId(string value, string catalogName, List<CatalogCategoryInfo> catalogs, bool create = true);

        /// <summary>
        /// Obtiene el identificador de un valor de un catálogo por el identificador del catálogo; lo crea si no existe.
        /// </summary>
        /// <param name="value">Valor</param>
        /// <param name="catalogId">Identificador del catálogo</param>
        /// <param name="catalogs">Catálogos existentes</param>
        /// <param name="create">Indica si se crea el valor cuando no existe</param>
        /// <returns>Identificador del valor</returns>
        int? GetCatalogId(string value, int catalogId, List<CatalogCategoryInfo> catalogs, bool create = true);
    }
}
