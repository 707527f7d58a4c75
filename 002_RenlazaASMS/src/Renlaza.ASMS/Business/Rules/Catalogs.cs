namespace Renlaza.ASMS.Business.Rules
{
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Entities;
    using Renlaza.Common.Exceptions;
    using Renlaza.Common.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Representa las reglas de negocio de operaciones sobre base de datos
    /// </summary>
    public class Catalogs : ICatalogs, ISearchable
    {
        /// <summary>
        /// Variable que almacena dentro la instancia mediante referencia perezosa de tipo ICatelogue
        /// </summary>
        private readonly Lazy<ICatalog> lazyModuleCatalog;

        /// <summary>
        /// Gets the Settings para la carga en demanda
        /// del catalogo del módulo.        
        /// </summary>
        private ICatalog moduleCatalog
        {
            get
            {
                return this.lazyModuleCatalog.Value;
            }
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Catalogs" />.
        /// </summary>
        /// <param name="_lazyModuleCatalog">Referencica lazy del modulo de catalogos.</param>
        public Catalogs(Lazy<ICatalog> _lazyModuleCatalog)
        {
            this.lazyModuleCatalog = _lazyModuleCatalog;
        }

        /// <summary>
        /// Adiciona el item seleccionado.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(CatalogCategoryInfo item)
        {
            moduleCatalog.Create(item);
        }

        /// <summary>
        /// Adiciona el valor seleccionado.
        /// </summary>
        /// <param name="item">The item.</param>
        public void AddValue(CatalogValuesInfo item)
        {
            // Status, order and key are always overwritten. Key equals Value so later lookups by
            // name and key find the value by its text.
            item.Status = 1; // 1 activo;
            item.Order = (int)ValueOrder.Zero; // 0 orden
            item.Key = item.Value; // mismo valor para attributos key y value

            moduleCatalog.CreateValue(item);
        }

        /// <summary>
        /// Obtiene el objeto.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>CatalogCategoryInfo.</returns>
        public CatalogCategoryInfo GetObject(int id)
        {
            return moduleCatalog.Get(id);
        }

        /// <summary>
        /// Actualiza el item seleccionado.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Update(CatalogCategoryInfo item)
        {
            moduleCatalog.Update(item);
        }

        /// <summary>
        /// Actualiza el valor seleccionado.
        /// </summary>
        /// <param name="item">The item.</param>
        public void UpdateValue(CatalogValuesInfo item)
        {
            // An update therefore also makes the value active again and resets its order to zero.
            item.Status = 1; // 1 activo.
            item.Order = (int)ValueOrder.Zero; // 0 orden.
            item.Key = item.Value; // mismo valor para attributos key y value.

            moduleCatalog.UpdateValue(item);
        }

        /// <summary>
        /// Elimina el catalogo relacionado.
        /// </summary>
        /// <param name="id">The id.</param>
        public void Delete(int id)
        {
            moduleCatalog.Delete(id);
        }

        /// <summary>
        /// Elimina el valor de catalogo relacionado.
        /// </summary>
        /// <param name="id"> Id del valor </param>
        [ExceptionCallHandlerAttribute(PolicyType.ValidateAndLog)]
        public void DeleteValue(int id)
        {
            moduleCatalog.DeleteValue(id);
        }

        /// <summary>
        /// Lista the specified description.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <returns>List&lt;CatalogValuesInfo&gt;.</returns>
        public List<CatalogValuesInfo> List(string description)
        {
            // Only active values are returned, ordered by their text.
            return moduleCatalog.GetValuesByName(description, CatalogFilter.Active).OrderBy(x => x.Value).ToList();
        }

        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns>List&lt;CatalogCategoryInfo&gt;.</returns>
        public List<CatalogCategoryInfo> List()
        {
            SearchExpression<CatalogCategoryInfo> searchExpression = new SearchExpression<CatalogCategoryInfo>
            {
                Expression = (x => true),
                ColumnOrder = "Name",
                PageSize = (int)ValueLength.Zero,
                StartIndex = (int)ValueIndex.Zero,
                SortDirection = SortDirectionCode.Ascending,
            };
            SearchResult<CatalogCategoryInfo> catalogsFound = moduleCatalog.Search(searchExpression);

            return catalogsFound.Data;
        }

        /// <summary>
        /// Busca todos los catalogos que tienen el type enviado como parametro
        /// </summary>
        /// <param name="type">type string del catalogo</param>
        /// <returns> Listado de catalogos </returns>
        public List<CatalogCategoryInfo> ListbyType(string type)
        {
            SearchExpression<CatalogCategoryInfo> searchExpression = new SearchExpression<CatalogCategoryInfo>
            {
                Expression = (x => true),
                ColumnOrder = "Name",
                PageSize = (int)ValueLength.Zero,
                StartIndex = (int)ValueIndex.Zero,
                SortDirection = SortDirectionCode.Ascending,
            };
            SearchResult<CatalogCategoryInfo> catalogsFound = moduleCatalog.Search(searchExpression);

            // All categories are loaded and filtered in memory by an exact, case-sensitive match
            // on Type.
            return catalogsFound.Data.FindAll(x => x.Type == type);
        }

        /// <summary>
        /// Listas the values.
        /// </summary>
        /// <param name="catalogId">The catalog identifier.</param>
        /// <returns>List&lt;CatalogValuesInfo&gt;.</returns>
        public List<CatalogValuesInfo> ListValues(int catalogId)
        {
            SearchExpression<CatalogValuesInfo> searchExpression = new SearchExpression<CatalogValuesInfo>
            {
                Expression = (x => (x.CatalogId) == catalogId),
                ColumnOrder = "Value",
                PageSize = (int)ValueLength.Zero,
                StartIndex = (int)ValueIndex.Zero,
                SortDirection = SortDirectionCode.Ascending
            };

            var catalogValuesFound = moduleCatalog.SearchValues(searchExpression);

            return catalogValuesFound.Data;
        }

        /// <summary>
        /// Retorna Objeto Catalogo valor.
        /// </summary>
        /// <param name="description">nombre del catalogo</param>
        /// <param name="value">valor a obtener</param>
        /// <returns>Catalogo valor obtenido</returns>
        public CatalogValuesInfo GetbyValue(string description, string value)
        {
            return moduleCatalog.GetValueByNameAndKey(description, value, CatalogFilter.Active);
        }

        /// <summary>
        /// Retorna Objeto Catalogo valor.
        /// </summary>
        /// <param name="catalogId">id del catalogo</param>
        /// <param name="value">valor a obtener</param>
        /// <returns>Catalogo valor obtenido</returns>
        public CatalogValuesInfo GetbyValue(int catalogId, string value)
        {
            return moduleCatalog.GetValue(catalogId, value);
        }

        /// <summary>
        /// Listas the search values.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="searchType">Type of the search.</param>
        /// <returns>List&lt;SearchValue&gt;.</returns>
        [ExceptionCallHandlerAttribute(PolicyType.ValidateAndLog)]
        public List<SearchValue> ListSearchValues(string filter, int projectId, int modelId, RenlazaType type, string searchType)
        {
            List<SearchValue> values = new List<SearchValue>();

            // An unmatched or null searchType falls back to the "COUNTRY" catalog.
            string nameCatalogs = "COUNTRY";
            switch (searchType)
            {
                case "CountryId":
                    nameCatalogs = "COUNTRY";
                    break;
                case "CityId":
                    nameCatalogs = "CITY";
                    break;
                case "DocumentTypeId":
                    nameCatalogs = "IDENTIFICATIONTYPE";
                    break;
                case "SiteId":
                    nameCatalogs = "SITE";
                    break;
                case "BuildingId":
                    nameCatalogs = "BUILDING1";
                    break;
                case "FloorId":
                    nameCatalogs = "FLOOR";
                    break;
                case "SubsidiaryId":
                    nameCatalogs = "COMPANY1";
                    break;
                case "NumberDepId":
                    nameCatalogs = "NUMBERDEP";
                    break;
                case "JobId":
                    nameCatalogs = "CHARGES";
                    break;
                case "ModelId":
                    nameCatalogs = "MODEL";
                    break;
                case "UnitId":
                    nameCatalogs = "MEASURE_UNIT";
                    break;
                case "BrandId":
                    nameCatalogs = "BRAND";
                    break;
                case "DepartmentId":
                    nameCatalogs = "DEPARTMENT";
                    break;
                case "RegistryTypeId":
                    nameCatalogs = "REGISTRY_TYPE";
                    break;
                case "ImpactId":
                    nameCatalogs = "IMPACT";
                    break;
                case "UrgencyId":
                    nameCatalogs = "URGENCY";
                    break;
                case "PriorityId":
                    nameCatalogs = "PRIORITY";
                    break;
            }

            // ClassId gets two fixed entries, ids "0" and "1", with no catalog lookup. The name
            // chosen above is not used for it.
            if (searchType == "ClassId")
            {
                SearchValue add = new SearchValue();
                add.Name = "Intern";
                add.Id = "0";
                values.Add(add);

                add = new SearchValue();
                add.Name = "Extern";
                add.Id = "1";
                values.Add(add);
            }
            else
            {
                var countrys = moduleCatalog.GetValuesByName(nameCatalogs, CatalogFilter.Active);
                foreach (var value in countrys)
                {
                    SearchValue add = new SearchValue();
                    add.Name = value.Value;
                    add.Id = value.Id.ToString();
                    values.Add(add);
                }
            }

            return values;
        }

        /// <summary>
        /// Listas the search values.
        /// </summary>
        /// <param name="catalogId">The catalog identifier.</param>
        /// <returns>List&lt;SearchValue&gt;.</returns>
        [ExceptionCallHandlerAttribute(PolicyType.ValidateAndLog)]
        public List<SearchValue> ListSearchValues(int catalogId)
        {
            List<SearchValue> values = new List<SearchValue>();
            var countrys = ListValues(catalogId);
            foreach (var value in countrys)
            {
                SearchValue add = new SearchValue();
                add.Name = value.Value;
                add.Id = value.Id.ToString();
                values.Add(add);
            }

            return values;
        }

        /// <summary>
        /// Listas the search values.
        /// </summary>
        /// <param name="catalogId">The catalog identifier.</param>
        /// <returns>List&lt;SearchValue&gt;.</returns>
        [ExceptionCallHandlerAttribute(PolicyType.ValidateAndLog)]
        public List<SearchValue> ListSearchRecursiveValues(int catalogId)
        {
            List<SearchValue> values = new List<SearchValue>();
            var countrys = ListValues(catalogId);
            foreach (var value in countrys)
            {
                SearchValue add = new SearchValue();
                add.Name = value.Value;
                add.Id = value.Id.ToString();
                // Values without a parent get a null ParentId instead of a string.
                add.ParentId = value.ParentId == null ? null : value.ParentId.ToString();
                values.Add(add);
            }

            return values;
        }

        public int? GetCatalogId(string value, string catalogName, List<CatalogCategoryInfo> catalogs, bool create = true)
        {
            // Holds the value's id, not the category's. It stays null for an empty value or
            // catalog name.
            int? catalogId = null;

            if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(catalogName))
            {
                CatalogValuesInfo catalogValue = GetbyValue(catalogName, value);

                // A missing value is created only when create is true and the category is present
                // in the supplied list; otherwise null is returned.
                if (catalogValue == null && create)
                {
                    // The category is found in the caller's list by exact name; the store is not
                    // queried.
                    CatalogCategoryInfo catalog = catalogs.Find(x => x.Name == catalogName);
                    if (catalog != null)
                    {
                        catalogValue = new CatalogValuesInfo { CatalogId = catalog.Id, Value = value };
                        AddValue(catalogValue);
                    }
                }

                // After creation the id is read from the object passed to AddValue.
                if (catalogValue != null)
                {
                    catalogId = catalogValue.Id;
                }
            }
            return catalogId;
        }

        public int? GetCatalogId(string value, int catalogId, List<CatalogCategoryInfo> catalogs, bool create = true)
        {
            int? valueId = null;

            if (!string.IsNullOrEmpty(value))
            {
                // Looks the value up by category id and text instead of by catalog name, so no
                // name is needed here.
                CatalogValuesInfo catalogValue = GetbyValue(catalogId, value);

                if (catalogValue == null && create)
                {
                    // As in the name-based overload, only categories in the supplied list can
                    // receive a new value.
                    CatalogCategoryInfo catalog = catalogs.Find(x => x.Id == catalogId);
                    
                    if (catalog != null)
                    {
                        catalogValue = new CatalogValuesInfo { CatalogId = catalog.Id, Value = value };
                        AddValue(catalogValue);
                    }
                }

                if (catalogValue != null)
                {
                    valueId = catalogValue.Id;
                }
            }

            return valueId;
        }
    }
}
