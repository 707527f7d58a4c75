/*
 * Reads the article records exposed as ArticlesDWLast and turns them into ArticleDWLastInfo lists
 * for general listing and for the two link tabs. Each method first projects the query into an
 * anonymous shape, materializes it with ToList, and only then builds new ArticleDWLastInfo objects
 * in memory, so only the projected properties are filled in. The link methods join the articles to
 * the supplied relations, then to RelationTypes and Projects from the shared context. The filtered
 * List overload feeds its query into the plain List overload and sorts the result by title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Specializes the generic ArticleDAO for ArticleDWLastInfo and uses the base class's context
    /// field for the RelationTypes, Projects and ArticlesDWLast sets.
    /// </summary>
    public class ArticleDWLastDAO : ArticleDAO<ArticleDWLastInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ArticleDWLastDAO"/>.
        /// </summary>
        /// <param name="context">The context.</param>
        public ArticleDWLastDAO(ASSContext context) : base(context)
        {

        }

        /// <summary>
        /// List all articles
        /// </summary>
        /// <param name="query">Query to list</param>
        /// <returns>List of articles</returns>
        public override List<ArticleDWLastInfo> List(IQueryable<ArticleDWLastInfo> query)
        {
            // The query runs at the first ToList, and the entities are then rebuilt in memory, so
            // any ArticleDWLastInfo property not listed here, such as ProjectName or ReasonName,
            // keeps its default value.
            return (from x in query select new
                {
                    // These twelve properties are the only data each returned item carries.
                    x.Id,
                    x.Description,
                    x.OpenedDate,
                    x.ModifiedDate,
                    x.RatingTotal,
                    x.StateId,
                    x.StrId,
                    x.Title,
                    x.TypeId,
                    x.StateName,
                    x.StringStatusColor,
                    x.TypeName
                }).ToList().Select(z => new ArticleDWLastInfo
                {
                    Id = z.Id,
                    Description = z.Description,
                    OpenedDate = z.OpenedDate,
                    ModifiedDate = z.ModifiedDate,
                    RatingTotal = z.RatingTotal,
                    StateId = z.StateId,
                    StrId = z.StrId,
                    Title = z.Title,
                    TypeId = z.TypeId,
                    StateName = z.StateName,
                    StringStatusColor = z.StringStatusColor,
                    TypeName = z.TypeName
                }).ToList();
        }

        /// <summary>
        /// List all articles for links child tab
        /// </summary>
        /// <param name="query">Query to list</param>
        /// <param name="relationFilter">Relation filter</param>
        /// <returns>List of articles</returns>
        public override List<ArticleDWLastInfo> ListbyChild(IQueryable<ArticleDWLastInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            // Matches each article to every relation whose ParentId is its Id, so an article with
            // two such relations comes back twice, once per relation, each with its own ReasonId
            // and ReasonName.
            return (from x in query join y in relationFilter on x.Id equals y.ParentId select new
                {
                    // Carries the whole entity forward so the later joins can reach ProjectId and
                    // the final projection can pick the columns it needs.
                    x,
                    x.StateName,
                    x.StringStatusColor,
                    x.TypeName,
                    ReasonId = y.TypeId
                }
                into parent join s in context.RelationTypes on parent.ReasonId equals (int?)s.Id select new
                {
                    // This is an inner join on RelationTypes, so a row is dropped when its
                    // relation's TypeId matches no relation type; this tab uses the type's
                    // SourceName as the reason text.
                    parent.x,
                    parent.StateName,
                    parent.StringStatusColor,
                    parent.TypeName,
                    parent.ReasonId,
                    ReasonName = s.SourceName
                }
                into p join pr in context.Projects on p.x.ProjectId equals (int?)pr.Id select new
                {
                    // This is also an inner join, so articles whose ProjectId is null or matches
                    // no project are left out of the result.
                    p.x,
                    p.StateName,
                    p.StringStatusColor,
                    p.TypeName,
                    p.ReasonId,
                    p.ReasonName,
                    p.x.ProjectId,
                    ProjectName = pr.Name
                }
                into z select new
                {
                    // This flat projection is the shape materialized by ToList, and it adds
                    // AuthorId, the reason fields and the project fields to the columns that the
                    // plain List returns.
                    z.x.Id,
                    z.x.Description,
                    z.x.OpenedDate,
                    z.x.ModifiedDate,
                    z.x.RatingTotal,
                    z.x.StateId,
                    z.x.StrId,
                    z.x.Title,
                    z.x.TypeId,
                    z.StateName,
                    z.StringStatusColor,
                    z.TypeName,
                    z.ReasonId,
                    z.ReasonName,
                    z.x.AuthorId,
                    z.x.ProjectId,
                    z.ProjectName
                }).ToList().Select(z => new ArticleDWLastInfo
                {
                    Id = z.Id,
                    Description = z.Description,
                    OpenedDate = z.OpenedDate,
                    ModifiedDate = z.ModifiedDate,
                    RatingTotal = z.RatingTotal,
                    StateId = z.StateId,
                    StrId = z.StrId,
                    Title = z.Title,
                    TypeId = z.TypeId,
                    StateName = z.StateName,
                    StringStatusColor = z.StringStatusColor,
                    TypeName = z.TypeName,
                    ReasonId = z.ReasonId,
                    ReasonName = z.ReasonName,
                    AuthorId = z.AuthorId,
                    ProjectId = z.ProjectId,
                    ProjectName = z.ProjectName
                }).ToList();
        }

        /// <summary>
        /// List all articles for links parent tab
        /// </summary>
        /// <param name="query">Query to list</param>
        /// <param name="relationFilter">Relation filter</param>
        /// <returns>List of articles</returns>
        public override List<ArticleDWLastInfo> ListbyParent(IQueryable<ArticleDWLastInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            // This mirrors ListbyChild, but matches articles on the relation's ChildId, so it
            // yields articles that appear as children in the filtered relations, with one row per
            // matching relation.
            return (from x in query join y in relationFilter on x.Id equals y.ChildId select new
                {
                    // The whole entity is kept so ProjectId stays reachable for the project join
                    // below.
                    x,
                    x.StateName,
                    x.StringStatusColor,
                    x.TypeName,
                    ReasonId = y.TypeId
                }
                into parent join s in context.RelationTypes on parent.ReasonId equals (int?)s.Id select new
                {
                    // It takes the relation type's TargetName, whereas ListbyChild takes
                    // SourceName, so the same relation type can show different reason text on the
                    // two tabs.
                    parent.x,
                    parent.StateName,
                    parent.StringStatusColor,
                    parent.TypeName,
                    parent.ReasonId,
                    ReasonName = s.TargetName
                }
                into p join pr in context.Projects on p.x.ProjectId equals (int?)pr.Id select new
                {
                    // This inner join on Projects drops articles that have no ProjectId or whose
                    // ProjectId matches no project.
                    p.x,
                    p.StateName,
                    p.StringStatusColor,
                    p.TypeName,
                    p.ReasonId,
                    p.ReasonName,
                    p.x.ProjectId,
                    ProjectName = pr.Name
                }
                into z select new
                {
                    // These columns are the ones materialized; everything else on
                    // ArticleDWLastInfo stays at its default.
                    z.x.Id,
                    z.x.Description,
                    z.x.OpenedDate,
                    z.x.ModifiedDate,
                    z.x.RatingTotal,
                    z.x.StateId,
                    z.x.StrId,
                    z.x.Title,
                    z.x.TypeId,
                    z.StateName,
                    z.StringStatusColor,
                    z.TypeName,
                    z.ReasonId,
                    z.ReasonName,
                    z.x.AuthorId,
                    z.x.ProjectId,
                    z.ProjectName
                }).ToList().Select(z => new ArticleDWLastInfo
                {
                    Id = z.Id,
                    Description = z.Description,
                    OpenedDate = z.OpenedDate,
                    ModifiedDate = z.ModifiedDate,
                    RatingTotal = z.RatingTotal,
                    StateId = z.StateId,
                    StrId = z.StrId,
                    Title = z.Title,
                    TypeId = z.TypeId,
                    StateName = z.StateName,
                    StringStatusColor = z.StringStatusColor,
                    TypeName = z.TypeName,
                    ReasonId = z.ReasonId,
                    ReasonName = z.ReasonName,
                    AuthorId = z.AuthorId,
                    ProjectId = z.ProjectId,
                    ProjectName = z.ProjectName
                }).ToList();
        }

        /// <summary>
        /// List all articles DW last
        /// </summary>
        /// <param name="filter">Filter to apply</param>
        /// <returns>All articles DW last</returns>
        [ExceptionCallHandler(PolicyType.LoggingPolicy)]
        public override List<ArticleDWLastInfo> List(System.Linq.Expressions.Expression<Func<ArticleDWLastInfo, bool>> filter = null)
        {
            // With a null filter this becomes an always-true predicate, so every ArticlesDWLast
            // row is returned.
            filter = filter ?? (x => true);
            // The filter is applied to the IQueryable before the projection, so it becomes part of
            // the query that List runs rather than being applied after loading.
            IQueryable<ArticleDWLastInfo> consult = context.ArticlesDWLast.Where(filter);
            // The sort by Title happens in memory, after List has already materialized the rows,
            // and it produces a new list.
            return List(consult).OrderBy(x => x.Title).ToList();
        }
    }
}
