using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASS.Data.Access
{
    using System.Data.Entity;
    using System.Linq.Expressions;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASS.Entities;

    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {
        /// <summary>
        /// Realiza la consulta de la lista de artículos abiertos mediante el uso de dos consultas LINQ
        /// la primera obtiene los datos con los estados, tipo de artículos, STR, razon y proyecto
        /// la segunda construye en memoria, a partir del resultado del primer paso, los artículos con esos datos
        /// </summary>
        /// <param name="query">Query con al información dependiente de ARTICLEOPENEDINFO para el artículo</param>
        /// <param name="relationFilter">Query de la información del relation info relacionado con el artículo</param>
        /// <returns>Listado de artículos relacionados a otro padre</returns>
        public override List<ArticleOpenedInfo> ListbyParent(IQueryable<ArticleOpenedInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            // Each join below is an inner join, so an article with no matching status, model,
            // relation, relation type or project is left out of the result. No SQL runs until the
            // first ToList.
            var data = from x in query
                       join y in context.Status on x.StateId equals y.Id
                       select new 
                       {
                           x,
                           StateName = y.Name,
                           StringStatusColor = y.BackgroundColorRgb
                       };

            var dat = from x in data
                      join y in context.Models on x.x.TypeId equals y.Id

                      select new
                      {
                          x.x,
                          x.StateName,
                          x.StringStatusColor,
                          TypeName = y.Name
                      };
            

            // An article that is the child of several relations in relationFilter comes back once
            // per relation, each with its own reason. An empty relationFilter gives an empty list.
            var dat1 = from x in dat
                       join y in relationFilter on x.x.Id equals y.ChildId

                       select new
                       {
                           x.x,
                           x.StateName,
                           x.StringStatusColor,
                           x.TypeName,
                           ReasonId= y.TypeId
                       };


            // ReasonId is the relation's TypeId, so the reason name is looked up among the
            // relation types.
            var dat2 = from x in dat1
                      join y in context.RelationTypes on x.ReasonId equals y.Id

                      select new 
                      {
                           x.x,
                           x.StateName,
                           x.StringStatusColor,
                           x.TypeName,
                           x.ReasonId,
                           ReasonName = y.TargetName
                      };

            var dat3 = from x in dat2
                       join y in context.Projects on x.x.ProjectId equals y.Id
                      select new
                       {
                           x.x,
                           x.StateName,
                           x.StringStatusColor,
                           x.TypeName,
                           x.ReasonId,
                           x.ReasonName,
                           x.x.ProjectId,
                           ProjectName = y.Name
                       };

            // The projection to an anonymous type runs in SQL. ArticleOpenedInfo is built only
            // after ToList, because Entity Framework does not allow building a mapped entity type
            // inside the query. The resulting objects are not tracked by the context.
            return dat3.Select(z => new {z.x.Id, z.x.Description, z.x.ModifiedDate, z.x.OpenedDate, z.x.RatingTotal,
                z.x.StateId, z.x.StrId, z.x.Title, z.x.TypeId,z.StateName,z.StringStatusColor,z.TypeName,z.ReasonId, z.ReasonName,z.x.AuthorId, z.x.ProjectId,z.ProjectName}).ToList().
                    Select(z => new ArticleOpenedInfo { Id = z.Id, Description = z.Description, ModifiedDate = z.ModifiedDate, OpenedDate = z.OpenedDate, RatingTotal = z.RatingTotal,
                        StateId = z.StateId, StrId = z.StrId, Title = z.Title, TypeId = z.TypeId, StateName = z.StateName, StringStatusColor = z.StringStatusColor, TypeName = z.TypeName,
                        ReasonId=z.ReasonId, ReasonName=z.ReasonName, AuthorId=z.AuthorId, ProjectId=z.ProjectId, ProjectName=z.ProjectName }).ToList();
        }
    }
}
