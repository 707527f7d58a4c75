/*
 * Builds the list of opened articles for a set of relations by chaining inner joins from the query
 * onto status, model, the filtered relations, relation types and projects through the context
 * field, then copying the collected columns into ArticleOpenedInfo objects. An article is dropped
 * when any of these joins finds no match.
 */
using Renlaza.ASMS.Entities;
using Renlaza.ASS.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Data Access Object
    /// </summary>
    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {
        /// <summary>
        /// Lists the opened articles joined with the given relations.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="relationFilter">The relation filter.</param>
        /// <returns></returns>
        public override List<ArticleOpenedInfo> ListbyChild(IQueryable<ArticleOpenedInfo> query, IQueryable<RelationInfo> relationFilter)
        {

            // Takes the state's name and background colour; an article whose StateId matches no
            // status row is left out.
            var joinStatus = query.Join(context.Status, x => x.StateId, y => y.Id,
             (x, StateName) => new { x, StateName = StateName.Name, StringStatusColor = StateName.BackgroundColorRgb });
            // Adds the model name, matching the article's TypeId against model ids.
            var joinModels = joinStatus.Join(context.Models, x => x.x.TypeId, y => y.Id,
                (x, TypeName) => new { x.x, x.StateName, x.StringStatusColor, TypeName = TypeName.Name });

            // Pairs each article with the relations whose ParentId is its Id and keeps the
            // relation's TypeId as ReasonId; an article with two matching relations yields two
            // rows.
            var joinRelation = joinModels.Join(relationFilter, x => x.x.Id, y => y.ParentId,
                    (x, ReasonId) => new { x.x, x.StateName, x.StringStatusColor, x.TypeName, ReasonId = ReasonId.TypeId });
            // Resolves ReasonId to the relation type's SourceName.
            var joinRelationTypes = joinRelation.Join(context.RelationTypes, x => x.ReasonId, y => y.Id,
                 (x, ReasonName) => new { x.x, x.StateName, x.StringStatusColor, x.TypeName, x.ReasonId, ReasonName = ReasonName.SourceName });

            // Adds the project name; ProjectId is carried along from the article itself.
            var joinProyect = joinRelationTypes.Join(context.Projects, x => x.x.ProjectId, y => y.Id,
            (x, ProyectName) => new { x.x, x.StateName, x.StringStatusColor, x.TypeName, x.ReasonId, x.ReasonName, x.x.ProjectId, ProjectName = ProyectName.Name
            });

            // The flat anonymous projection is what the query provider evaluates; the first ToList
            // runs the query, and ArticleOpenedInfo objects are then built in memory.
            var final = joinProyect.Select(z =>
            new
            {
                z.x.Id,
                z.x.Description,
                z.x.ModifiedDate,
                z.x.OpenedDate,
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
                z.ProjectId,
                z.ProjectName
            }).ToList().Select(z => new ArticleOpenedInfo
            {
                Id = z.Id,
                Description = z.Description,
                ModifiedDate = z.ModifiedDate,
                OpenedDate = z.OpenedDate,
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
            // Empty when no article survives every join.
            return final;
        }


    }
}
