using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.CMDB.Data.Access
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Entities;
    using Renlaza.CMDB.Entities;
    using Renlaza.CMDB.Data.Context;

    /// <summary>
    /// Configuration Item data access object
    /// </summary>
    /// <typeparam name="TEntityType">Data type of the entity</typeparam>
    public abstract class CIDAO<TEntityType> : BaseDAO<TEntityType, CMDBContext>
        where TEntityType : CIInfo
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="context">Database context</param>
        public CIDAO(CMDBContext context)
            : base(context)
        {            
        }

        #region Filtros Expresiones Lambda

        /// <summary>
        /// Captura y transforma la expresion LambdaWhere desde el texto de busqueda (searchText)
        /// </summary>
        /// <param name="text">Texto de busqueda</param>
        /// <returns>Expresion lambda para linq</returns>
        public Expression<Func<TEntityType, bool>> WhereClause(string text)
        {
            if (text != null)
            {
                // The trimmed, upper-cased value is what the lambda below captures, and both
                // columns are upper-cased as well, so the match ignores case. Text made only of
                // spaces is not treated as null; it trims to an empty string and is still applied
                // as a Contains filter.
                text = text.Trim().ToUpper();
                // A row matches when the text appears in either Name or Description.
                return x => x.Name.ToUpper().Contains(text)
                    || x.Description.ToUpper().Contains(text);                    
            }
            else
            {
                // With no search text this returns a constant-true clause, so it can still be
                // combined with And without narrowing the result.
                return x => true;
            }
        }

        /// <summary>
        /// Transformar las propiedades de una Proyecto o folder al filtro generico para configuration items.
        /// </summary>
        /// <param name="projectId">ID del projecto</param>
        /// <param name="folderId">ID del folder</param>
        /// <param name="categoryId">ID del category </param>
        /// <param name="type">Tipo de dato del elemento de configuración</param>
        /// <param name="repository">Repository type</param>
        /// <returns>Expresion lambda para linq</returns>
        public Expression<Func<TEntityType, bool>> GeneralClause(int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.InAdministration)
        {
            // A null array means no filter on that dimension. A non-null empty array matches
            // nothing, because Contains on an empty array is false. That is why a missing single
            // value stays null here and is not turned into an empty array.
            int[] projectIds = null;
            int[] folderIds = null;
            int[] categoryIds = null;
            RenlazaType[] types = null;
            
            if (projectId.HasValue)
            {                
                projectIds = new int[] { projectId.Value };
            }

            if (folderId.HasValue)
            {
                folderIds = new int[] { folderId.Value };
            }

            if (categoryId.HasValue)
            {
                categoryIds = new int[] { categoryId.Value };
            }

            if (type.HasValue)
            {
                types = new RenlazaType[] { type.Value };
            }

            // Each single value becomes a one-element array, so both overloads apply exactly the
            // same rules.
            return GeneralClause(projectIds, folderIds, categoryIds, types, repository);
        }

        /// <summary>
        /// Transformar las propiedades de una Proyecto o folder al filtro generico para configuration items.
        /// </summary>
        /// <param name="projectIds">ID del projecto</param>
        /// <param name="folderIds">ID del folder</param>
        /// <param name="categoryIds">ID del category </param>
        /// <param name="types">Tipo de dato del elemento de configuración</param>
        /// <param name="repository">Repositorio a listar</param>
        /// <returns>Expresion lambda para linq</returns>
        public virtual Expression<Func<TEntityType, bool>> GeneralClause(int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, RepositoryType repository = RepositoryType.InAdministration)
        {
            // Starts from true so that each optional filter can be added with And. With every
            // array null and a repository other than InAdministration or InRelease, the result
            // applies no restriction at all.
            Expression<Func<TEntityType, bool>> clause = x => true;

            //Se elabora el filtro para el resto de propiedades del elemento
            //El filtro por proyecto
            if (projectIds != null)
            {
                // The repository picks the link table. InAdministration uses the Opened tables,
                // InRelease uses the Closed tables, and any other value accepts membership in
                // either one.
                if (repository == RepositoryType.InAdministration)
                {
                    clause = clause.And(x => context.ProjectCIOpeneds.Where(z => projectIds.Contains(z.ProjectId.Value)).Select(z => z.CIId).Contains(x.Id));
                }
                else if (repository == RepositoryType.InRelease)
                {
                    clause = clause.And(x => context.ProjectCICloseds.Where(z => projectIds.Contains(z.ProjectId.Value)).Select(z => z.CIId).Contains(x.Id));
                }
                else
                {
                    // For any other repository value the item qualifies if it is linked to one of
                    // the projects in either the opened or the closed table.
                    clause = clause.And(x => context.ProjectCIOpeneds.Where(z => projectIds.Contains(z.ProjectId.Value)).Select(z => z.CIId).Contains(x.Id) ||
                    context.ProjectCICloseds.Where(z => projectIds.Contains(z.ProjectId.Value)).Select(z => z.CIId).Contains(x.Id));
                }
            }

            //El filtro por categoria
            if (categoryIds != null)
            {
                // Matches only items whose CategoryId is in the given list.
                clause = clause.And(x => categoryIds.Contains(x.CategoryId.Value));
            }

            //El filtro por folder            
            if (folderIds != null)
            {
                //En el repostorio opened
                if (repository == RepositoryType.InAdministration)
                {
                    // Folder entries are considered only when their type is CI or Project, and
                    // their ItemId is compared with the configuration item's Id.
                    clause = clause.And(x => context.FolderItemOpeneds.Where(f => folderIds.Contains(f.FolderId) && (f.Type == RenlazaType.CI || f.Type == RenlazaType.Project)).Select(f => f.ItemId).Contains(x.Id));
                }
                else if (repository == RepositoryType.InRelease)
                {
                    clause = clause.And(x => context.FolderItemCloseds.Where(f => folderIds.Contains(f.FolderId) && (f.Type == RenlazaType.CI || f.Type == RenlazaType.Project)).Select(f => f.ItemId).Contains(x.Id));
                }
                else
                {
                    clause = clause.And(x => context.FolderItemOpeneds.Where(f => folderIds.Contains(f.FolderId) && (f.Type == RenlazaType.CI || f.Type == RenlazaType.Project)).Select(f => f.ItemId).Contains(x.Id) ||
                    context.FolderItemCloseds.Where(f => folderIds.Contains(f.FolderId) && (f.Type == RenlazaType.CI || f.Type == RenlazaType.Project)).Select(f => f.ItemId).Contains(x.Id));
                }
            }            

            //El filtro por tipo
            if (types != null)
            {
                clause = clause.And(x => types.Contains(x.Type));
            }

            //El filtro por el repositorio
            if (repository == RepositoryType.InAdministration)
            {
                // The status filter is applied whether or not any other filter was given.
                // InAdministration requires FinalStatus 0 and InRelease requires 1. Any other
                // repository value adds no status condition, so items with either status are
                // returned.
                clause = clause.And(x => x.FinalStatus == 0);
            }
            else if (repository == RepositoryType.InRelease)
            {
                clause = clause.And(x => x.FinalStatus == 1);
            }

            return clause;
        }
        #endregion

        /// <summary>
        /// Captura los configuration items que cumplen con los filtros
        /// </summary>
        /// <param name="text">Texto de busqueda</param>
        /// <param name="filter">Filtro en texto</param>
        /// <param name="projectId">ID del proyecto</param>
        /// <param name="folderId">ID del folder</param>
        /// <param name="categoryId">ID dela categoria</param>
        /// <param name="type">Tipo de dato del configuration item</param>
        /// <param name="repository">Tipo de repositorio en el que se liasta el item</param>
        /// <param name="pageinfo">Datos de la paginación</param>
        /// <returns>Los configuration items requeridos por los parametros</returns>
        public List<TEntityType> List(string text, string filter, int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.InAdministration, PageInfo pageinfo = null)
        {
            // All three clauses are joined with And, so an item must pass the parsed filter, the
            // search text and the project, folder, category, type and repository rules together.
            return List(ParsedClause(filter).And(WhereClause(text).And(GeneralClause(projectId, folderId, categoryId, type, repository))), pageinfo, false);
        }

        /// <summary>
        /// Captura los configuration items que cumplen con los filtros, usando el listado base
        /// </summary>
        /// <param name="text">Texto de filtro</param>
        /// <param name="filter">Texto para usar el filtro en la busqueda </param>
        /// <param name="projectId">ID del proyecto</param>
        /// <param name="folderId">ID del folder a listar</param>
        /// <param name="categoryId">ID de la categoria</param>
        /// <param name="type">Item type</param>
        /// <param name="repository">Tipo de repositorio</param>
        /// <param name="pageinfo">Paginacion</param>
        /// <returns>Los configuration items requeridos por los parametros</returns>
        public List<TEntityType> ListBase(string text, string filter, int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.InAdministration, PageInfo pageinfo = null)
        {
            return ListBase(ParsedClause(filter).And(WhereClause(text).And(GeneralClause(projectId, folderId, categoryId, type, repository))), pageinfo);
        }

        /// <summary>
        /// Captura los configuration items que cumplen con los filtros
        /// </summary>
        /// <param name="text">Texto de busqueda</param>
        /// <param name="filter">Filtro en texto</param>
        /// <param name="projectIds">IDs of the projects</param>
        /// <param name="folderIds">IDs of the folders</param>
        /// <param name="categoryIds">IDs OF the categories</param>
        /// <param name="types">Types of the items</param>
        /// <param name="repository">Tipo de repositorio en el que se liasta el item</param>
        /// <param name="pageinfo">Datos de la paginación</param>
        /// <returns>Los configuration items requeridos por los parametros</returns>
        public List<TEntityType> List(string text, string filter, int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, RepositoryType repository = RepositoryType.InAdministration, PageInfo pageinfo = null)
        {            
            // A call that gives only text and filter fits both this overload and the nullable
            // single-value one, so C# rejects it as ambiguous; at least one typed argument is
            // needed to pick one.
            return List(ParsedClause(filter).And(WhereClause(text).And(GeneralClause(projectIds, folderIds, categoryIds, types, repository))), pageinfo, false);
        }

        #region Relaciones        

        #region Listar ConfigurationItems relacionados que son hijos (LeftId)

        /// <summary>
        /// Obtiene todos los ConfigurationItems marcados como Secundarios de la relacion, generados de la las consultas realizadas por filtros
        /// </summary>
        /// <param name="query">Configuration items generated by the filters queries</param>
        /// <param name="relationFilter">Relation filter</param>
        /// <returns>Secondary items of the given items</returns>
        public virtual List<TEntityType> ListbyChild(IQueryable<TEntityType> query, IQueryable<RelationInfo> relationFilter)
        {
            // relationFilter is not applied here; every item that query matches is returned. All
            // the ListbyChild, ListbyClosedChild, ListbyArticle and ListbyClosedArticle wrappers
            // end in this method, so whatever it does with relationFilter decides their results.
            return query.ToList();
        }

        /// <summary>
        /// Obtiene todos los ConfigurationItems marcados como Primarios de la relacion           
        /// </summary>
        /// <param name="query">Configuration items generated by the filters queries</param>
        /// <param name="relationFilter">Relation filter</param>  
        /// <returns>Primary items of the given items</returns>
        public virtual List<TEntityType> ListbyParent(IQueryable<TEntityType> query, IQueryable<RelationInfo> relationFilter)
        {
            // relationFilter is not applied here either; every item that query matches is
            // returned. ListbyParent, ListbyClosedParent, ListbyItem, ListbyClosedItem,
            // ListbyEvent and ListbyClosedEvent all end in this method.
            return query.ToList();
        }

        /// <summary>
        /// Obtiene todos los ConfigurationItems marcados como Secundarios de la relacion          
        /// </summary>
        /// <param name="filter">Filter of the configuration items</param>
        /// <param name="relationFilter">Relation filter for the configuration items</param>  
        /// <returns>Secondary items of the given items</returns>
        public virtual List<TEntityType> ListbyChild(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            // A null filter leaves the query over every item of the entity set.
            if (filter != null)
            {
                query = query.Where(filter);
            }

            // Relations come from the opened self-relation table. A null relationFilter makes
            // Queryable.Where throw.
            return ListbyChild(query, context.CISelfOpeneds.Where(relationFilter));
        }

        /// <summary>
        /// Obtiene todos los ConfigurationItems marcados como Secundarios de la relacion          
        /// </summary>
        /// <param name="filter">Filter of the configuration items</param>
        /// <param name="relationFilter">Relation filter for the configuration items</param>  
        /// <returns>Secondary items of the given items</returns>
        public virtual List<TEntityType> ListbyClosedChild(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            // Same as ListbyChild, but relations come from the closed self-relation table.
            return ListbyChild(query, context.CISelfCloseds.Where(relationFilter));
        }  

        #endregion

        #region Listar ConfigurationItems relacionados  que son padres (RightId)

        /// <summary>
        /// Obtiene todos los ConfigurationItems marcados como Primarios de la relacion          
        /// </summary>
        /// <param name="filter">Filter of the configuration items from the client</param>
        /// <param name="relationFilter">Filter of the configuration items needed to make the relations</param>  
        /// <returns>Primary items generated in the repository of the administration</returns>
        public virtual List<TEntityType> ListbyParent(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            // Relations come from the opened self-relation table. A null relationFilter makes
            // Queryable.Where throw.
            return ListbyParent(query, context.CISelfOpeneds.Where(relationFilter));
        }

        /// <summary>
        /// Obtiene todos los ConfigurationItems marcados como Primarios de la relacion     
        /// </summary>
        /// <param name="filter">Filter of the configuration items from the client</param>
        /// <param name="relationFilter">Filter of the configuration items needed to make the relations</param>  
        /// <returns>Primary items generated in the repository of release</returns>
        public virtual List<TEntityType> ListbyClosedParent(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            return ListbyParent(query, context.CISelfCloseds.Where(relationFilter));
        } 

        #endregion

        #region Listar  ConfigurationItems relacionados que son hijos (LeftId)

        /// <summary>
        /// Lists the configuration items associated to articles, filtered by its filter propierty
        /// </summary>
        /// <param name="filter">Filtro de propierties del ConfigurationItem</param>
        /// <param name="relationFilter">Filtro de la propierty relation del ConfigurationItem</param>
        /// <returns>Configuration items associated to the articles</returns>
        public virtual List<TEntityType> ListbyArticle(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            // Article links are passed through the child path, using the opened article table.
            return ListbyChild(query, context.ArticleCIOpeneds.Where(relationFilter));
        }

        /// <summary>
        /// Lists the configuration items associated to articles, filtered by its filter propierty
        /// </summary>
        /// <param name="filter">Filtro de propierties del ConfigurationItem</param>
        /// <param name="relationFilter">Filtro de la propierty relation del ConfigurationItem</param>
        /// <returns>Configuration items associated to the articles</returns>
        public virtual List<TEntityType> ListbyClosedArticle(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            return ListbyChild(query, context.ArticleCICloseds.Where(relationFilter));
        }  

        #endregion

        #region Listar ConfigurationItems relacionados que son padres (RightId)

        /// <summary>
        /// Lists the iems in the item a configuration items is associated filtered by its filter propierty
        /// </summary>
        /// <param name="filter">Filtro de propierties del ConfigurationItem</param>
        /// <param name="relationFilter">Filtro de la propierty relation del ConfigurationItem</param>
        /// <returns>Lists the items of the given item</returns>
        public List<TEntityType> ListbyItem(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            // Item links are passed through the parent path, using the opened item table.
            return ListbyParent(query, context.CIItemOpeneds.Where(relationFilter));
        }

        /// <summary>
        /// Lists the iems in the item a configuration items is associated filtered by its filter propierty
        /// </summary>
        /// <param name="filter">Filtro de propierties del ConfigurationItem</param>
        /// <param name="relationFilter">Filtro de la propierty relation del ConfigurationItem</param>
        /// <returns>Lists the items of the given item</returns>
        public List<TEntityType> ListbyClosedItem(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            return ListbyParent(query, context.CIItemCloseds.Where(relationFilter));
        }

        /// <summary>
        /// Lists events associated of the citems specified in the parameters
        /// </summary>
        /// <param name="filter">Ci filter</param>
        /// <param name="relationFilter">Relation filter</param>
        /// <returns>Items associated to the specified events</returns>
        public List<TEntityType> ListbyEvent(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            // Event links are passed through the parent path.
            return ListbyParent(query, context.EventCis.Where(relationFilter));
        }

        /// <summary>
        /// Lists closed events associated of the citems specified in the parameters
        /// </summary>
        /// <param name="filter">Ci filter</param>
        /// <param name="relationFilter">Relation filter</param>
        /// <returns>Items associated to the specified events</returns>
        public List<TEntityType> ListbyClosedEvent(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            return ListbyParent(query, context.ClosedEventCis.Where(relationFilter));
        }

        #endregion

        #region Listar por las propieties de la relación

        /// <summary>
        /// lists the configuration items associated to the specified item in the reference part of them relation         
        /// </summary>
        /// <param name="ciId">ConfigurationItem identifier</param>
        /// <param name="relationTypeId">Relation identifier</param>
        /// <returns>ConfigurationItem list</returns>  
        public List<TEntityType> ListbyParent(int ciId, int relationTypeId)
        {       
            // ciId is matched against ParentId and the relation type against TypeId. The CI filter
            // is constant-true, so it does not narrow the result.
            return ListbyParent(x => true, y => y.ParentId == ciId && y.TypeId == relationTypeId);
        }

        /// <summary>
        /// lists the configuration items associated to the specified item in the reference part of them relation         
        /// </summary>
        /// <param name="ciId">ConfigurationItem identifier</param>
        /// <param name="type">RenlazaType identifier</param>
        /// <returns>ConfigurationItem list</returns>  
        public List<TEntityType> ListbyParent(int ciId, RenlazaType type)
        {
            // type here filters the configuration item's own Type, not the relation. Relations of
            // every TypeId from this parent are included.
            return ListbyParent(x => x.Type == type, y => y.ParentId == ciId);
        }

        /// <summary>
        /// lists the configuration items associated to the specified item in the reference part of them relation         
        /// </summary>
        /// <param name="ciId">ConfigurationItem identifier</param>
        /// <param name="relationTypeId">Relation identifier</param>
        /// <returns>ConfigurationItem list</returns>  
        public List<TEntityType> ListbyClosedParent(int ciId, int relationTypeId)
        {
            return ListbyClosedParent(x => true, f => f.ParentId == ciId && f.TypeId == relationTypeId);           
        }

        /// <summary>
        /// lists the configuration items associated to the specified item in the reference part of them relation         
        /// </summary>
        /// <param name="ciId">ConfigurationItem identifier</param>
        /// <param name="type">RenlazaType identifier</param>
        /// <returns>ConfigurationItem list</returns>  
        public List<TEntityType> ListbyClosedParent(int ciId, RenlazaType type)
        {
            return ListbyClosedParent(x => x.Type == type, f => f.ParentId == ciId);           
        }

        /// <summary>
        /// lists the configuration items associated to the specified item in the referred part of them relation         
        /// </summary>
        /// <param name="ciId">ConfigurationItem identifier</param>
        /// <param name="relationTypeId">Relation identifier</param>
        /// <returns>ConfigurationItem list</returns>  
        public List<TEntityType> ListbyChild(int ciId, int relationTypeId)
        {
            // ciId is matched against ChildId, the opposite side from ListbyParent.
            return ListbyChild(x => true, y => y.ChildId == ciId && y.TypeId == relationTypeId);
        }

        /// <summary>
        /// lists the configuration items associated to the specified item in the referred part of them relation         
        /// </summary>
        /// <param name="ciId">ConfigurationItem identifier</param>
        /// <param name="type">RenlazaType identifier</param>
        /// <returns>ConfigurationItem list</returns>  
        public List<TEntityType> ListbyChild(int ciId, RenlazaType type)
        {
            // type filters the configuration item's Type, and any relation TypeId qualifies.
            return ListbyChild(x => x.Type == type, y => y.ChildId == ciId);
        }

        /// <summary>
        /// lists the configuration items associated to the specified item in the referred part of them relation         
        /// </summary>
        /// <param name="ciId">ConfigurationItem identifier</param>
        /// <param name="relationTypeId">Relation identifier</param>
        /// <returns>ConfigurationItem list</returns>  
        public List<TEntityType> ListbyClosedChild(int ciId, int relationTypeId)
        {
            return ListbyClosedChild(x => true, f => f.ChildId == ciId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// lists the configuration items associated to the specified item in the referred part of them relation         
        /// </summary>
        /// <param name="ciId">ConfigurationItem identifier</param>
        /// <param name="type">RenlazaType identifier</param>
        /// <returns>ConfigurationItem list</returns>  
        public List<TEntityType> ListbyClosedChild(int ciId, RenlazaType type)
        {
            return ListbyClosedChild(x => x.Type == type, f => f.ChildId == ciId);
        }

        /// <summary>
        /// lists the configuration items associated to the specified article 
        /// </summary>
        /// <param name="articleId">Article id</param>
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Relations found for the article</returns>
        public List<TEntityType> ListbyArticle(int articleId, int relationTypeId)
        {            
            // articleId is matched against ChildId of the article relation.
            return ListbyArticle(x => true, f => f.ChildId == articleId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// lists the configuration items associated to the specified article 
        /// </summary>
        /// <param name="articleId">Article id</param>
        /// <param name="type">Relation type id</param>
        /// <returns>Relations found for the article</returns>
        public List<TEntityType> ListbyArticle(int articleId, RenlazaType type)
        {            
            return ListbyArticle(x => x.Type == type, f => f.ChildId == articleId);
        }

        /// <summary>
        /// lists the configuration items associated to the specified article 
        /// </summary>
        /// <param name="articleId">Article id</param>
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Relations found for the article</returns>
        public List<TEntityType> ListbyClosedArticle(int articleId, int relationTypeId)
        {
            return ListbyClosedArticle(x => true, f => f.ChildId == articleId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// lists the configuration items associated to the specified article 
        /// </summary>
        /// <param name="articleId">Article id</param>
        /// <param name="type">Type of the relation</param>
        /// <returns>Relations found for the article</returns>
        public List<TEntityType> ListbyClosedArticle(int articleId, RenlazaType type)
        {
            return ListbyClosedArticle(x => x.Type == type, f => f.ChildId == articleId);
        }

        /// <summary>
        /// Lists the configuration items associated to the specified item
        /// </summary>
        /// <param name="itemId">Item id</param>
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Relations found for the item</returns>
        public List<TEntityType> ListbyItem(int itemId, int relationTypeId)
        {
            // itemId is matched against ParentId of the item relation.
            return ListbyItem(x => true, f => f.ParentId == itemId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Lists the configuration items associated to the specified item
        /// </summary>
        /// <param name="itemId">Item id</param>
        /// <param name="type">Type of the relation of the item</param>
        /// <returns>Relations found for the item</returns>
        public List<TEntityType> ListbyItem(int itemId, RenlazaType type)
        {
            return ListbyItem(x => x.Type == type, f => f.ParentId == itemId);
        }

        /// <summary>
        /// Lists the configuration items associated to the specified item
        /// </summary>
        /// <param name="itemId">Item id</param>
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Relations found for the item</returns>
        public List<TEntityType> ListbyClosedItem(int itemId, int relationTypeId)
        {
            return ListbyClosedItem(x => true, f => f.ParentId == itemId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Lists the configuration items associated to the specified item
        /// </summary>
        /// <param name="itemId">Item id</param>
        /// <param name="type">Type of the relation of the item</param>
        /// <returns>Relations found for the item</returns>
        public List<TEntityType> ListbyClosedItem(int itemId, RenlazaType type)
        {
            return ListbyClosedItem(x => x.Type == type, f => f.ParentId == itemId);
        }

        /// <summary>
        /// Lists the service cis grouped for service
        /// </summary>
        /// <param name="serviceId">Service identifier</param>
        /// <returns>Service cis</returns>
        public List<TEntityType> ListbyService(int serviceId)
        {
            // This lookup skips the relation paths and reads the opened service link table
            // directly. No repository status filter is added.
            return List(x => context.ServiceCIOpeneds.Where(s => s.ServiceId == serviceId).Select(s => s.CIId).Contains(x.Id));
        }

        /// <summary>
        /// Lists the service cis grouped for service
        /// </summary>
        /// <param name="serviceId">Service identifier</param>
        /// <returns>Service cis</returns>
        public List<TEntityType> ListbyClosedService(int serviceId)
        {
            // Same as ListbyService, but it reads the closed service link table.
            return List(x => context.ServiceCICloseds.Where(s => s.ServiceId == serviceId).Select(s => s.CIId).Contains(x.Id));
        }

        /// <summary>
        /// Lists events associated of the citems specified in the parameters
        /// </summary>
        /// <param name="eventId">Event identifier</param>
        /// <param name="relationTypeId">Relation identifier</param>
        /// <returns>Items associated to the specified events</returns>
        public List<TEntityType> ListbyEvent(int eventId, int relationTypeId)
        {
            // eventId is matched against ParentId of the event relation.
            return ListbyEvent(x => true, f => f.ParentId == eventId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Lists closed events associated of the citems specified in the parameters
        /// </summary>
        /// <param name="eventId">Event identifier</param>
        /// <param name="relationTypeId">Relation identifier</param>
        /// <returns>Items associated to the specified events</returns>
        public List<TEntityType> ListbyClosedEvent(int eventId, int relationTypeId)
        {
            return ListbyClosedEvent(x => true, f => f.ParentId == eventId && f.TypeId == relationTypeId);
        }
        #endregion

        #region Grpahs relations
        /// <summary>
        /// Get all items in the graint list of item ids
        /// </summary>
        /// <param name="ciIds">Items identifiers</param>
        /// <param name="relationTypeIds">Relations that links to ask for the ci until the max level</param>
        /// <returns>Items list</returns>
        public List<TEntityType> ListGraphItems(int[] ciIds, int[] relationTypeIds)
        {            
            // Starts from false so that Or can chain terms onto it. Starting from true would match
            // every item.
            Expression<Func<TEntityType, bool>> clause = x => false;
            // Each foreach iteration has its own ciId variable, so each lambda added below keeps
            // the id of its own pass rather than the last one. The clause grows to ciIds.Length *
            // (1 + relationTypeIds.Length) OR terms; 5 ids with 2 relation types gives 15 terms in
            // one query. A null array throws here, while an empty ciIds leaves the clause false
            // and returns an empty list.
            foreach(int ciId in ciIds)
            {
                clause = clause.Or(x => x.Id == ciId);

                foreach(int relationTypeId in relationTypeIds)
                {
                    // The sign of each relation type id sets the direction. A negative id finds
                    // the parents of ciId through relation type -id. A zero or positive id finds
                    // its children through that type. For example, ciIds {10} with relationTypeIds
                    // {3, -3} returns item 10, the items it points to through type 3, and the
                    // items that point to it through type 3. Only direct neighbours are reached,
                    // one level deep.
                    if (relationTypeId < 0)
                    {
                        clause = clause.Or(x => context.CISelfOpeneds.Where(y => y.ChildId == ciId && y.TypeId == -relationTypeId).Select(y => y.ParentId).Contains(x.Id));
                    }
                    else
                    {
                        clause = clause.Or(x => context.CISelfOpeneds.Where(f => f.ParentId == ciId && f.TypeId == relationTypeId).Select(f => f.ChildId).Contains(x.Id));
                    }
                }
            }

            // An item that appears more than once in the result is kept only once, by Id.
            return List(clause).DistinctBy(x => x.Id).ToList();
        }

        /// <summary>
        /// Get all closed items in the graint list of item ids
        /// </summary>
        /// <param name="ciIds">Items identifiers</param>
        /// <param name="relationTypeIds">Relations that links to ask for the ci until the max level</param>
        /// <returns>Items list</returns>
        public List<TEntityType> ListClosedGraphItems(int[] ciIds, int[] relationTypeIds)
        {            
            Expression<Func<TEntityType, bool>> clause = x => false;
            foreach(int ciId in ciIds)
            {
                clause = clause.Or(x => x.Id == ciId);

                foreach(int relationTypeId in relationTypeIds)
                {
                    // Same sign rule as ListGraphItems, but the relations are read from the closed
                    // self-relation table.
                    if (relationTypeId < 0)
                    {
                        clause = clause.Or(x => context.CISelfCloseds.Where(y => y.ChildId == ciId && y.TypeId == -relationTypeId).Select(y => y.ParentId).Contains(x.Id));
                    }
                    else
                    {
                        clause = clause.Or(x => context.CISelfCloseds.Where(f => f.ParentId == ciId && f.TypeId == relationTypeId).Select(f => f.ChildId).Contains(x.Id));
                    }
                }
            }

            // An item that appears more than once in the result is kept only once, by Id.
            return List(clause).DistinctBy(x => x.Id).ToList();
        }
        #endregion
        #endregion
    }
}
