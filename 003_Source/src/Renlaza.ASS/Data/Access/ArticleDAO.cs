using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Represents the base data access object for articles
    /// </summary>
    public abstract class ArticleDAO<TEntityType> : ASMS.Data.Access.BaseDAO<TEntityType, ASSContext> where TEntityType : ArticleInfo
    {
        /// <summary>
        /// Initializes a new instance of the ArticleDAO class.
        /// </summary>
        /// <param name="context">Base context object</param>
        public ArticleDAO(ASSContext context) : base(context)
        {
        }

        #region Expressions

        /// <summary>
        /// Filter where clause
        /// </summary>
        /// <param name="text">filter value</param>
        /// <returns>Expression tree</returns>
        protected Expression<Func<TEntityType, bool>> WhereClause(string text)
        {
            // A null text means no text filter, so every article passes this clause.
            if (text != null)
            {
                // Leading and trailing blanks are dropped before matching, so "  vpn " searches
                // for "VPN". The lambda below captures this adjusted value.
                text = text.Trim().ToUpper();
                // Both the search text and every searched field are upper-cased, so the match
                // ignores case whatever the column collation is. For example, "rel" and "REL" both
                // find a title containing "Release".
                return x => (x.StrId.ToUpper().Contains(text) || x.Title.ToUpper().Contains(text)
                    || x.Description.ToUpper().Contains(text) || x.Keyword.ToUpper().Contains(text)
                    || x.Content.ToUpper().Contains(text));
            }
            else
            {
                return x => true;
            }
        }

        /// <summary>
        /// General clause
        /// </summary>
        /// <param name="onlyPublic">Only public?</param>
        /// <param name="projectIds">Project ids to filter</param>
        /// <param name="folderIds">Folder indetifiers to filter</param>
        /// <param name="typeIds">Type ids to filter</param>
        /// <param name="repository">Repository type</param>
        /// <returns>Expression tree</returns>
        public virtual Expression<Func<TEntityType, bool>> GeneralClause(bool onlyPublic, int[] projectIds = null, int[] folderIds = null, int[] typeIds = null, RepositoryType repository = RepositoryType.Reference)
        {
            // The clause starts as always-true so each optional condition can be appended with
            // And. With no arguments set, only the repository status rule below applies.
            Expression<Func<TEntityType, bool>> result = x => true;
            if (onlyPublic)
            {
                // Only rows whose Public flag is exactly 1 count as public.
                result = result.And(x => x.Public == 1);
            }
            if (projectIds != null)
            {
                // A null projectIds skips this filter, but an empty array matches no article.
                // ProjectId is nullable and read through Value, so only articles whose project is
                // in the list pass.
                result = result.And(x => projectIds.Contains(x.ProjectId.Value));
            }
            if (typeIds != null)
            {
                result = result.And(x => typeIds.Contains(x.TypeId.Value));
            }
            if (folderIds != null)
            {
                // Folder membership is looked up in a different table per repository. Reference
                // uses opened folder items and Version uses closed ones. Any other value accepts
                // an article found in either table.
                if (repository == RepositoryType.Reference)
                {
                    // The folder lookup is written inside the expression, so the query provider
                    // can translate it together with the article query. The Type check keeps out
                    // folder entries of other item kinds whose ItemId could equal an article Id.
                    result = result.And(x => context.FolderItemOpeneds
                        .Where(f => folderIds.Contains(f.FolderId) && f.Type == ItemType.Article)
                        .Select(f => f.ItemId).Contains(x.Id));
                }
                else if (repository == RepositoryType.Version)
                {
                    result = result.And(x => context.FolderItemCloseds
                        .Where(f => folderIds.Contains(f.FolderId) && f.Type == ItemType.Article)
                        .Select(f => f.ItemId).Contains(x.Id));
                }
                else
                {
                    // Either folder table may hold the article; it passes if its Id is listed in
                    // at least one of them for the given folders.
                    result = result.And(x => context.FolderItemOpeneds
                        .Where(f => folderIds.Contains(f.FolderId) && f.Type == ItemType.Article)
                        .Select(f => f.ItemId).Contains(x.Id)
                        || context.FolderItemCloseds
                        .Where(f => folderIds.Contains(f.FolderId) && f.Type == ItemType.Article)
                        .Select(f => f.ItemId).Contains(x.Id));
                }
            }
            // The repository also fixes the required status. Reference needs Accepted and Version
            // needs Published. Any other repository value adds no status condition, so articles of
            // every status pass.
            if (repository == RepositoryType.Reference)
            {
                result = result.And(x => x.FinalStatus == Enums.ArticleStatus.Accepted);
            }
            else if (repository == RepositoryType.Version)
            {
                result = result.And(x => x.FinalStatus == Enums.ArticleStatus.Published);
            }
            return result;
        }

        /// <summary>
        /// General clause
        /// </summary>
        /// <param name="onlyPublic">Only public?</param>
        /// <param name="projectId">Project id to filter</param>
        /// <param name="folderId">Folder id to filter</param>
        /// <param name="typeId">Type id to filter</param>
        /// <param name="repository">Repository type</param>
        /// <returns>Expression tree</returns>
        public Expression<Func<TEntityType, bool>> GeneralClause(bool onlyPublic, int? projectId = null, int? folderId = null, int? typeId = null, RepositoryType repository = RepositoryType.Reference)
        {
            // Each single id becomes a one-element array, so both overloads share one filtering
            // path. A missing id stays null, which skips that filter rather than matching nothing.
            int[] projectIds = null;
            int[] folderIds = null;
            int[] typeIds = null;

            if (projectId.HasValue)
            {
                projectIds = new System.Int32[] { projectId.Value };
            }

            if (typeId.HasValue)
            {
                typeIds = new System.Int32[] { typeId.Value };
            }

            if (folderId.HasValue)
            {
                folderIds = new System.Int32[] { folderId.Value };
            }

            // Arrays are passed here, so this calls the array overload, which derived types can
            // override.
            return GeneralClause(onlyPublic, projectIds, folderIds, typeIds, repository);
        }
        #endregion
        #region List Methods

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="text">Filter by this text</param>
        /// <param name="filter">Filter clause</param>
        /// <param name="onlyPublic">Only public?</param>
        /// <param name="projectIds">Project ids to filter</param>
        /// <param name="folderIds">Folder indetifiers to filter</param>
        /// <param name="typeIds">Type ids to filter</param>
        /// <param name="repository">Repository type</param>
        /// <param name="pageinfo">Page information</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> List(string text, string filter, bool onlyPublic,
            int[] projectIds = null, int[] folderIds = null,
            int[] typeIds = null, RepositoryType repository = RepositoryType.Reference,
            PageInfo pageinfo = null)
        {
            // Every List variant builds its filter the same way. The parsed filter string, the
            // free-text clause and the general clause are joined with And, so a row must satisfy
            // all three.
            return this.List(this.ParsedClause(filter).And(this.WhereClause(text).And(this.GeneralClause(onlyPublic, projectIds, folderIds, typeIds, repository))), pageinfo, false);
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="text">Filter by this text</param>
        /// <param name="filter">Filter clause</param>
        /// <param name="onlyPublic">Only public?</param>
        /// <param name="projectId">Project indetifier to filter</param>
        /// <param name="folderId">Folder id to filter</param>
        /// <param name="typeId">Type id to filter</param>
        /// <param name="repository">Repository type</param>
        /// <param name="pageinfo">Page information</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> List(string text, string filter, bool onlyPublic,
            int? projectId = null, int? folderId = null,
            int? typeId = null, RepositoryType repository = RepositoryType.Reference,
            PageInfo pageinfo = null)
        {
            return this.List(this.ParsedClause(filter).And(this.WhereClause(text).And(this.GeneralClause(onlyPublic, projectId, folderId, typeId, repository))), pageinfo, false);
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="text">Filter by this text</param>
        /// <param name="filter">Filter clause</param>
        /// <param name="onlyPublic">Only public?</param>
        /// <param name="projectId">Project id to filter</param>
        /// <param name="folderId">Folder id to filter</param>
        /// <param name="typeId">Type id to filter</param>
        /// <param name="repository">Repository type</param>
        /// <param name="pageinfo">Page information</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListBase(string text, string filter, bool onlyPublic,
            int? projectId = null, int? folderId = null,
            int? typeId = null, RepositoryType repository = RepositoryType.Reference,
            PageInfo pageinfo = null)
        {
            return this.ListBase(this.ParsedClause(filter).And(this.WhereClause(text).And(this.GeneralClause(onlyPublic, projectId, folderId, typeId, repository))), pageinfo);
        }

        /// <summary>
        /// Gets a list of public entities.
        /// </summary>   
        /// <param name="text">Filter by this text</param>                
        /// <param name="filter">Filter clause</param>
        /// <param name="userId">Id of the user that is trying to make the action</param>
        /// <param name="projectId">Project indetifier to filter</param>
        /// <param name="folderId">Folder id to filter</param>
        /// <param name="typeId">Type id to filter</param>
        /// <param name="repository">Repository type</param>
        /// <param name="pageinfo">Page information</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListPublic(string text, string filter, int userId,
            int? projectId = null, int? folderId = null,
            int? typeId = null, RepositoryType repository = RepositoryType.Reference,
            PageInfo pageinfo = null)
        {
            // onlyPublic is always true here, so non-public articles are never returned whatever
            // the caller passes.
            return this.List(this.ParsedClause(filter).And(this.WhereClause(text).And(this.GeneralClause(true, projectId, folderId, typeId, repository))), userId, pageinfo);
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="query">Entities query</param>		
        /// <param name="relationFilter">Filter clause of the relation</param>
        /// <returns>Entities list.</returns>
        public virtual List<TEntityType> ListbyChild(IQueryable<TEntityType> query, IQueryable<RelationInfo> relationFilter)
        {
            // ToList runs the query against the data source at this point. Any further restriction
            // must be added to query before this call.
            return query.ToList();
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="query">Entities query</param>		
        /// <param name="relationFilter">Filter clause of the relation</param>
        /// <returns>Entities list.</returns>
        public virtual List<TEntityType> ListbyParent(IQueryable<TEntityType> query, IQueryable<RelationInfo> relationFilter)
        {
            return query.ToList();
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="filter">Filter clause</param>
        /// <param name="relationFilter">Filter clause of the relation</param>
        /// <returns>Entities list.</returns>
        public virtual List<TEntityType> ListbyChild(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            // A null filter leaves the query as the whole article set.
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }
            // Child lookups read the opened self-relation table. The closed variant below reads
            // the closed table but is routed through this same IQueryable overload.
            return ListbyChild(query, context.ArticleOpenedSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="filter">Filter clause</param>
        /// <param name="relationFilter">Filter clause of the relation</param>
        /// <returns>Entities list.</returns>
        public virtual List<TEntityType> ListbyClosedChild(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }
            // The closed self-relations go through the same ListbyChild overload as the opened
            // ones. An override of that overload therefore changes both lookups.
            return ListbyChild(query, context.ArticleClosedSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="filter">Filter clause</param>
        /// <param name="relationFilter">Filter clause of the relation</param>
        /// <returns>Entities list.</returns>
        public virtual List<TEntityType> ListbyParent(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }
            return ListbyParent(query, context.ArticleOpenedSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="filter">Filter clause</param>
        /// <param name="relationFilter">Filter clause of the relation</param>
        /// <returns>Entities list.</returns>
        public virtual List<TEntityType> ListbyClosedParent(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }
            return ListbyParent(query, context.ArticleClosedSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="filter">Filter clause</param>
        /// <param name="relationFilter">Filter clause of the relation</param>
        /// <returns>Entities list.</returns>
        public virtual List<TEntityType> ListbyCI(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }
            // Configuration item relations are routed through ListbyParent, so an override of the
            // IQueryable ListbyParent also decides how this lookup behaves.
            return ListbyParent(query, context.ArticleCIOpeneds.Where(relationFilter));
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="filter">Filter clause</param>
        /// <param name="relationFilter">Filter clause of the relation</param>
        /// <returns>Entities list.</returns>
        public virtual List<TEntityType> ListbyClosedCI(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }
            // Closed configuration item relations also go through ListbyParent.
            return ListbyParent(query, context.ArticleCICloseds.Where(relationFilter));
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="filter">Filter clause</param>
        /// <param name="relationFilter">Filter clause of the relation</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyItem(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }
            // Item relations are routed through ListbyParent as well, so that override shapes this
            // result too.
            return ListbyParent(query, context.ArticleItemOpeneds.Where(relationFilter));
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="filter">Filter clause</param>
        /// <param name="relationFilter">Filter clause of the relation</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyClosedItem(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }
            // Closed item relations also go through ListbyParent.
            return ListbyParent(query, context.ArticleItemCloseds.Where(relationFilter));
        }

        /// <summary>
        /// Gets a list of public entities.
        /// </summary>   
        /// <param name="text">Filter by this text</param>                
        /// <param name="filter">Filter clause</param>
        /// <param name="userId">Id of the user that is trying to make the action</param>
        /// <param name="projectIds">Ids of the projects that are trying to filter</param>
        /// <param name="folderIds">Ids of the folders that are trying to filter</param>
        /// <param name="typeIds">Ids of the types that are trying to filter</param>
        /// <param name="repository">Repository type</param>
        /// <param name="pageinfo">Page information</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> SearchPublic(string text, string filter, int userId,
            int[] projectIds = null, int[] folderIds = null,
            int[] typeIds = null, RepositoryType repository = RepositoryType.Reference,
            PageInfo pageinfo = null)
        {
            // This forces the public-only condition, like ListPublic, but takes arrays, so several
            // projects, folders or types can be given at once.
            return this.List(this.ParsedClause(filter).And(this.WhereClause(text).And(this.GeneralClause(true, projectIds, folderIds, typeIds, repository))), userId, pageinfo);
        }

        /// <summary>
        /// Gets a list of entities, public or not.
        /// </summary>   
        /// <param name="text">Filter by this text</param>                
        /// <param name="filter">Filter clause</param>
        /// <param name="userId">Id of the user that is trying to make the action</param>
        /// <param name="projectIds">Ids of the projects that are trying to filter</param>
        /// <param name="folderIds">Ids of the folders that are trying to filter</param>
        /// <param name="typeIds">Ids of the types that are trying to filter</param>
        /// <param name="repository">Repository type</param>
        /// <param name="pageinfo">Page information</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> SearchNotPublic(string text, string filter, int userId,
            int[] projectIds = null, int[] folderIds = null,
            int[] typeIds = null, RepositoryType repository = RepositoryType.Reference,
            PageInfo pageinfo = null)
        {
            // The public flag is not checked here, so public and non-public articles both qualify.
            // The other filters and the repository status rule still apply.
            return this.List(this.ParsedClause(filter).And(this.WhereClause(text).And(this.GeneralClause(false, projectIds, folderIds, typeIds, repository))), userId, pageinfo);
        }
        #endregion

        /// <summary>
        /// Gets a list of entities related to a configuration item.
        /// </summary>        
        /// <param name="cIId">Parent id</param>
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyCI(int cIId, int relationTypeId)
        {
            // The configuration item is matched on the parent side of the relation row. No article
            // filter is applied.
            return ListbyCI(x => true, f => f.ParentId == cIId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Gets a list of entities related to a configuration item.
        /// </summary>        
        /// <param name="cIId">Parent id</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyCI(int cIId)
        {
            // Without a relation type, relations of every type to this configuration item are
            // considered.
            return ListbyCI(x => true, f => f.ParentId == cIId);
        }

        /// <summary>
        /// Gets a list of entities related to a configuration item.
        /// </summary>        
        /// <param name="cIId">Parent id</param>
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyClosedCI(int cIId, int relationTypeId)
        {
            return ListbyClosedCI(x => true, f => f.ParentId == cIId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Gets a list of entities related to a configuration item.
        /// </summary>        
        /// <param name="cIId">Parent id</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyClosedCI(int cIId)
        {
            return ListbyClosedCI(x => true, f => f.ParentId == cIId);
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="articleId">Parent id</param>       
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyParent(int articleId, int relationTypeId)
        {
            // The given article is the parent, so the relation rows matched are those pointing
            // from it.
            return ListbyParent(x => true, f => f.ParentId == articleId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="articleId">Parent id</param>   
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyParent(int articleId)
        {
            // Without a relation type, relations of every type from this parent are considered.
            return ListbyParent(x => true, f => f.ParentId == articleId);
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="articleId">Parent id</param>       
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyClosedParent(int articleId, int relationTypeId)
        {
            return ListbyClosedParent(x => true, f => f.ParentId == articleId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="articleId">Parent id</param>   
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyClosedParent(int articleId)
        {
            return ListbyClosedParent(x => true, f => f.ParentId == articleId);
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="articleId">Child id</param>        
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyChild(int articleId, int relationTypeId)
        {
            // Here the given article is the child side of the relation row, the reverse of
            // ListbyParent.
            return ListbyChild(x => true, f => f.ChildId == articleId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="articleId">Child id</param>        
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyChild(int articleId)
        {
            // Without a relation type, relations of every type to this child are considered.
            return ListbyChild(x => true, f => f.ChildId == articleId);
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="articleId">Child id</param>        
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyClosedChild(int articleId, int relationTypeId)
        {
            return ListbyClosedChild(x => true, f => f.ChildId == articleId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Gets a list of entities.
        /// </summary>        
        /// <param name="articleId">Child id</param>        
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyClosedChild(int articleId)
        {
            return ListbyClosedChild(x => true, f => f.ChildId == articleId);
        }

        /// <summary>
        /// Gets a list of entities related to an item.
        /// </summary>        
        /// <param name="itemId">Parent id</param>    
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyItem(int itemId, int relationTypeId)
        {
            return ListbyItem(x => true, f => f.ParentId == itemId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Gets a list of entities related to an item.
        /// </summary>        
        /// <param name="itemId">Parent id</param>    
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyItem(int itemId)
        {
            return ListbyItem(x => true, f => f.ParentId == itemId);
        }

        /// <summary>
        /// Counts the relations of an item.
        /// </summary>        
        /// <param name="itemId">Parent id</param>    
        /// <param name="relationTypeId">Relation type id</param>
        /// <returns>Relations count.</returns>
        public int CountbyItem(int itemId, int relationTypeId)
        {
            // This counts relation rows in the opened item-relation table, not articles. No public
            // flag or status rule is applied.
            return context.ArticleItemOpeneds.Where(f => f.ParentId == itemId && f.TypeId == relationTypeId).Count();
        }

        /// <summary>
        /// Gets a list of entities related to an item.
        /// </summary>        
        /// <param name="itemId">Parent id</param>    
        /// <param name="relationTypeId">type of the related item</param>
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyClosedItem(int itemId, int relationTypeId)
        {
            // Unlike ListbyItem, this does not go through ListbyParent. It filters articles
            // directly by the ChildId of closed item relations, so an override of ListbyParent has
            // no effect here.
            return List(x => context.ArticleItemCloseds
                .Where(f => f.ParentId == itemId && f.TypeId == relationTypeId)
                .Select(f => f.ChildId).Contains(x.Id));
        }


        /// <summary>
        /// Gets a list of entities related to an item.
        /// </summary>        
        /// <param name="itemId">Parent id</param>    
        /// <returns>Entities list.</returns>
        public List<TEntityType> ListbyClosedItem(int itemId)
        {
            // The item is the parent side and the article Id is matched against ChildId. Relations
            // of every type count.
            return List(x => context.ArticleItemCloseds
                .Where(f => f.ParentId == itemId)
                .Select(f => f.ChildId).Contains(x.Id));
        }
    }

}
