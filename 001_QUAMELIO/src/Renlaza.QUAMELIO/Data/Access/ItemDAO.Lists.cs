using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Entities;
using Renlaza.QUAMELIO.Data.Context;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase para el manejo de la persistencia del <see cref="TEntityType"/>.
    /// </summary>
    /// <typeparam name="TEntityType"></typeparam>
    public abstract partial class ItemDAO<TEntityType> : Renlaza.ASMS.Data.Access.BaseDAO<TEntityType, QUAMELIOContext> where TEntityType : Renlaza.QUAMELIO.Entities.ItemInfo
    {
        /// <summary>
        /// Listado de items.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filter"></param>
        /// <param name="projectId"></param>
        /// <param name="type"></param>
        /// <param name="customerId"></param>
        /// <param name="companyId"></param>
        /// <param name="ciId"></param>
        /// <param name="userId"></param>
        /// <param name="modelId"></param>
        /// <param name="level"></param>
        /// <param name="repository"></param>
        /// <param name="pageinfo"></param>
        /// <returns></returns>
        public List<TEntityType> List(string text, string filter, int? projectId = null, RenlazaType? type = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.All, RepositoryType repository = RepositoryType.Support, PageInfo pageinfo = null, bool isBig = false)
        {
            // The text, parsed-filter and general clauses are all ANDed, so an item must pass
            // every one. A null or blank filter gives an always-true clause, so only the text and
            // general clauses narrow the result.
            return List(WhereClause(text).And(ParsedClause(filter).And(GeneralClause(projectId, type, customerId, companyId, ciId, userId, modelId, level, repository))), pageinfo, isBig);
        }

        /// <summary>
        /// Listado de items.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filter"></param>
        /// <param name="projectIds"></param>
        /// <param name="types"></param>
        /// <param name="customerId"></param>
        /// <param name="companyId"></param>
        /// <param name="ciId"></param>
        /// <param name="userId"></param>
        /// <param name="modelId"></param>
        /// <param name="level"></param>
        /// <param name="repository"></param>
        /// <param name="pageinfo"></param>
        /// <returns></returns>
        public List<TEntityType> List(string text, string filter, int[] projectIds = null, RenlazaType[] types = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.All, RepositoryType repository = RepositoryType.Support, PageInfo pageinfo = null, bool isBig = false)
        {
            // Same composition as the single-value overload. A null array leaves that dimension
            // unfiltered, while an empty array matches nothing.
            return List(WhereClause(text).And(ParsedClause(filter).And(GeneralClause(projectIds, types, customerId, companyId, ciId, userId, modelId, level, repository))), pageinfo, isBig);
        }

        /// <summary>
        /// Listado de items.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filter"></param>
        /// <param name="projectIds"></param>
        /// <param name="types"></param>
        /// <param name="customerId"></param>
        /// <param name="companyId"></param>
        /// <param name="ciId"></param>
        /// <param name="userId"></param>
        /// <param name="modelId"></param>
        /// <param name="level"></param>
        /// <param name="repository"></param>
        /// <param name="pageinfo"></param>
        /// <returns></returns>
        public List<TEntityType> List(string text, string filter, int[] projectIds = null, RenlazaType[] types = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.All, RepositoryType repository = RepositoryType.Support, PageInfo pageinfo = null)
        {
            // This overload always passes false for isBig.
            return List(WhereClause(text).And(ParsedClause(filter).And(GeneralClause(projectIds, types, customerId, companyId, ciId, userId, modelId, level, repository))), pageinfo, false);
        }

        /// <summary>
        /// Listado de items sin claves foraneas.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filter"></param>
        /// <param name="projectId"></param>
        /// <param name="type"></param>
        /// <param name="customerId"></param>
        /// <param name="companyId"></param>
        /// <param name="ciId"></param>
        /// <param name="userId"></param>
        /// <param name="modelId"></param>
        /// <param name="level"></param>
        /// <param name="repository"></param>
        /// <param name="pageinfo"></param>
        /// <returns></returns>
        public List<TEntityType> ListBase(string text, string filter, int? projectId = null, RenlazaType? type = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.All, RepositoryType repository = RepositoryType.Support, PageInfo pageinfo = null)
        {
            // Builds the same clause as List but hands it to ListBase, which takes no isBig
            // argument.
            return ListBase(WhereClause(text).And(ParsedClause(filter).And(GeneralClause(projectId, type, customerId, companyId, ciId, userId, modelId, level, repository))), pageinfo);
        }
        /// <summary>
        /// Cláusula para obtener los ítems dependiendo del proyecto, tipo, cliente, compañía, ci, usuario, modelo, nivel de acceso y repositorios
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="type"></param>
        /// <param name="customerId"></param>
        /// <param name="companyId"></param>
        /// <param name="ciId"></param>
        /// <param name="userId"></param>
        /// <param name="modelId"></param>
        /// <param name="level"></param>
        /// <param name="repository"></param>
        /// <returns></returns>
        protected Expression<Func<TEntityType, bool>> GeneralClause(int? projectId = null, RenlazaType? type = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.All, RepositoryType repository = RepositoryType.Support)
        {
            // Single values are wrapped into one-element arrays so both overloads share one
            // filtering path. A null value stays null and adds no restriction.
            RenlazaType[] types = null;
            int[] projectIds = null;

            if (type.HasValue)
            {
                types = new RenlazaType[] { type.Value };
            }

            if (projectId.HasValue)
            {
                projectIds = new int[] { projectId.Value };
            }
            return GeneralClause(projectIds, types, customerId, companyId, ciId, userId, modelId, level, repository);
        }
        /// <summary>
        /// Cláusula para obtener los ítems dependiendo del proyecto, tipo, cliente, compañía, ci, usuario, modelo, nivel de acceso y repositorios
        /// </summary>
        /// <param name="projectIds"></param>
        /// <param name="types"></param>
        /// <param name="customerId"></param>
        /// <param name="companyId"></param>
        /// <param name="ciId"></param>
        /// <param name="userId"></param>
        /// <param name="modelId"></param>
        /// <param name="level"></param>
        /// <param name="repository"></param>
        /// <returns></returns>
        public virtual Expression<Func<TEntityType, bool>> GeneralClause(int[] projectIds = null, RenlazaType[] types = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.All, RepositoryType repository = RepositoryType.Support)
        {
            // Starts always-true so each optional filter is ANDed on. With no filters and a
            // repository other than Support, Closed or ClosedSupport, every item matches.
            Expression<Func<TEntityType, bool>> clause = c => true;

            if (types != null)
            {
                bool contiene = false;

                // Survey is not matched by the type list itself. It is removed and replaced by
                // Knowledge items with AddBool1 set. For example, {Survey, Task} becomes "Type is
                // Task, or Type is Knowledge with AddBool1 true". {Survey} alone leaves an empty
                // list, so only those Knowledge items match.
                if (types.Contains(RenlazaType.Survey))
                {
                    contiene = true;
                    types = types.Where(val => val != RenlazaType.Survey).ToArray();
                }

                clause = clause.And(c => (types.Contains(c.Type)));

                // The Or is applied while the clause holds only the type condition. Every later
                // And then limits both branches. Moving this below the other filters would let the
                // Knowledge branch bypass them.
                if (contiene)
                {
                    clause = clause.Or(c => c.Type == RenlazaType.Knowledge && c.AddBool1 == true);
                }
            }

            if (customerId.HasValue)
                clause = clause.And(c => c.CustomerId == customerId.Value);

            if (companyId.HasValue)
                clause = clause.And(c => c.CompanyId == companyId.Value);

            if (ciId.HasValue)
                clause = clause.And(c => c.CiId == ciId.Value);
            if (modelId.HasValue)
                clause = clause.And(c => c.ModelId.Value == modelId.Value);

            // With Personal access the project list is ignored, and the responsible-user condition
            // below narrows the result instead. A null level still applies the project filter.
            if (level != AccessLevel.Personal && projectIds != null)
                clause = clause.And(c => projectIds.Contains(c.ProjectId.Value));

             if (level.HasValue)
            {
                // Personal and Groups both restrict to the responsible user. PersonalAndGroups
                // also admits items whose group is linked to the user through either UserGroups or
                // GroupUsers. Any other level, or a missing userId, adds no user restriction.
                switch (level.Value)
                {
                    case AccessLevel.Personal:
                    case AccessLevel.Groups:
                        if (userId.HasValue)
                            clause = clause.And(c => c.ResponsibleId.Value == userId.Value);
                        break;

                    case AccessLevel.PersonalAndGroups:
                        if (userId.HasValue)
                            clause = clause.And(c => c.ResponsibleId == userId.Value || 
                            context.UserGroups.Where(y => y.UserId == userId.Value).Select(y => y.GroupId).Contains(c.GroupId.Value) ||
                            context.GroupUsers.Where(y => y.UserId == userId.Value).Select(y => y.GroupId).Contains(c.GroupId.Value)
                            );
                        break;
                }
            }

            // Support keeps FinalStatus 0, and ClosedSupport and Closed keep FinalStatus 1. Any
            // other repository type adds no status condition at all.
            if (repository == RepositoryType.Support)
            {
                clause = clause.And(x => x.FinalStatus == 0);
            }
            else if (repository == RepositoryType.ClosedSupport || repository == RepositoryType.Closed)
            {
                clause = clause.And(x => x.FinalStatus == 1);
            }

            return clause;
        }

        /// <summary>
        /// Cláusula para obtener los ítems según los parámetros del <see cref="ItemInfo"/> y los tipos de ítems.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        protected Expression<Func<TEntityType, bool>> CaseMatchClause(Renlaza.QUAMELIO.Entities.ItemInfo item, RenlazaType type)
        {
            // The item used as the pattern is always excluded from its own matches.
            Expression<Func<TEntityType, bool>> clause = c => c.Id != item.Id;

            // The subject text is searched in the subject, the plain-text description and
            // IdbyProject. A null or empty subject adds no text condition.
            if (!string.IsNullOrEmpty(item.Subject))
                clause = clause.And(c => c.Subject.ToUpper().Contains(item.Subject) || c.DescriptionNoHtml.ToUpper().Contains(item.Subject) || c.IdbyProject.ToUpper().Contains(item.Subject));

            if (item.ServiceId.HasValue)
                clause = clause.And(c => c.ServiceId.Value == item.ServiceId.Value);

            if (item.CategoryId.HasValue)
                clause = clause.And(c => c.CategoryId == item.CategoryId.Value);

            if (item.CiId.HasValue)
                clause = clause.And(c => c.CiId == item.CiId.Value);

            if (item.ProjectId.HasValue)
                clause = clause.And(c => c.ProjectId == item.ProjectId.Value);

            // The type comes from the argument, not from the pattern item, and is always applied.
            clause = clause.And(c => c.Type == type);

            return clause;
        }

        /// <summary>
        /// Listado de los items asociados al artículo por su identificador.
        /// </summary>
        /// <param name="articleId"></param>
        /// <returns></returns>
        public List<TEntityType> ListbyArticle(int articleId, int relationTypeId)
        {
            // This overload keeps every item type and restricts the relation rows by relation
            // type. The RenlazaType overload below does the reverse: it filters items by type and
            // accepts any relation type.
            return ListbyArticle(x => true, f => f.ChildId == articleId && f.TypeId == relationTypeId);
        }

        public List<TEntityType> ListbyArticle(int articleId, RenlazaType type)
        {
            return ListbyArticle(x => x.Type == type, f => f.ChildId == articleId);
        }

        public List<TEntityType> ListbyArticleRules(int articleId, int relationTypeId)
        {
            // Reads the ArticleItemOpeneds relation rows directly. ChildId holds the article and
            // ParentId the returned item ids. No GeneralClause is added, so there is no status or
            // access filter.
            return base.List(x => context.ArticleItemOpeneds.Where(f => f.ChildId == articleId && f.TypeId == relationTypeId).Select(f => f.ParentId).Contains(x.Id));
        }

        public List<TEntityType> ListbyClosedArticle(int articleId, int relationTypeId)
        {
            return ListbyClosedArticle(x => true, f => f.ChildId == articleId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Listado de los items asociados al artículo por su identificador.
        /// </summary>
        /// <param name="articleId"></param>
        /// <returns></returns>
        public List<TEntityType> ListbyClosedArticle(int articleId, RenlazaType type)
        {
            return ListbyClosedArticle(x => x.Type == type, f => f.ChildId == articleId);
        }

        /// <summary>
        /// Listado de los items asociados al servicio por su identificador.
        /// </summary>
        /// <param name="serviceId"></param>
        /// <returns></returns>
        public List<TEntityType> ListbyServiceRules(int serviceId)
        {
            // Matches only on ServiceId, with no repository status or access condition.
            return base.List(x => x.ServiceId == serviceId);
        }

        public List<TEntityType> ListRules(Expression<Func<TEntityType, bool>> filter = null)
        {
            // The filter is passed through as given, without GeneralClause.
            return base.List(filter);
        }

        /// <summary>
        /// Listado de los items asociados con un item del tipo <see cref="Renlaza.ASMS.Entities.RenlazaType.CI"/>.
        /// </summary>
        /// <param name="cIId"></param>
        /// <returns></returns>
        public List<TEntityType> ListbyCI(int cIId, int relationTypeId)
        {
            // The relation type narrows the relation rows, and item types are not restricted.
            return ListbyCI(x => true, f => f.ChildId == cIId && f.TypeId == relationTypeId);
        }

        public List<TEntityType> ListbyCI(int cIId, RenlazaType type)
        {
            return ListbyCI(x => x.Type == type, f => f.ChildId == cIId);
        }
    }
}
