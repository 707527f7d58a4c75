/*
 * Loads one opened article by its Id, together with the display names and status details of the
 * records it points to, and returns them as a single ArticleOpenedInfo. The database query walks a
 * chain of joins from the article to its status, three user references, group, type model, project
 * and reason. Each join passes the rows gathered so far forward in a new anonymous object. The
 * result is materialized and then copied into the info object, with null returned when no row
 * survives the joins.
 */
using System.Linq;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Permite administrar las operaciones CRUD para 'ArticleOpenedInfo'
    /// </summary>
    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {

        /// <summary>
        /// Obtiene un objeto dado el Id del artículo
        /// </summary>
        /// <param name="id">id del artículo</param>
        /// <returns>objeto consultado</returns>
        [ExceptionCallHandler]
        public virtual ArticleOpenedInfo GetCompleteObject(int id)
        {

            // The query starts from the one article whose Id matches and inner-joins Status
            // through StateId. Every inner join in this chain drops the article when its key has
            // no matching row, so a missing status, user, group, model or project makes the method
            // return null rather than a partly filled object.
            var query = from a in context.ArticlesOpened
                        where a.Id == id
                        join s in context.Status
                        on a.StateId equals s.Id
                        select new
                        {
                            // The whole article entity travels as x through every later step, so
                            // its columns can be copied out at the end without being listed in
                            // each projection.
                            x = a,
                            StateName = s.Name,
                            StringStatusColor = s.BackgroundColorRgb,
                            FinalStatus = s.Final
                        }
                        into z
                        join u in context.Users
                        on z.x.ResponsibleId equals u.Id
                        select new
                        {
                            // The ResponsibleId member here holds the responsible user's Name from
                            // this join, not an id. The next projection carries it forward as
                            // ResponsibleName.
                            x = z.x,
                            StateName = z.StateName,
                            StringStatusColor = z.StringStatusColor,
                            FinalStatus = z.FinalStatus,
                            ResponsibleId = u.Name
                        }
                        into y
                        join u in context.Users
                        on y.x.AuthorId equals u.Id
                        select new
                        {
                            // Users is joined a second time, now through AuthorId. The range
                            // variable is separate from the earlier one, so the author's name does
                            // not overwrite the responsible user's name.
                            x = y.x,
                            StateName = y.StateName,
                            StringStatusColor = y.StringStatusColor,
                            FinalStatus = y.FinalStatus,
                            ResponsibleName = y.ResponsibleId,
                            AuthorName = u.Name
                        }
                          into y1
                        join um in context.Users
                        on y1.x.ModifierId equals um.Id
                        select new
                        {
                            // A third join on Users, through ModifierId, adds the name of the last
                            // modifier. It is also an inner join, so the modifier row must exist.
                            x = y1.x,
                            StateName = y1.StateName,
                            StringStatusColor = y1.StringStatusColor,
                            FinalStatus = y1.FinalStatus,
                            ResponsibleName = y1.ResponsibleName,
                            AuthorName = y1.AuthorName,
                            ModifierName = um.Name
                        }
                         into y2
                        join g in context.Groups
                        on y2.x.GroupId equals g.Id
                        select new
                        {
                            // GroupId is resolved against Groups to add the group's name.
                            x = y2.x,
                            StateName = y2.StateName,
                            StringStatusColor = y2.StringStatusColor,
                            FinalStatus = y2.FinalStatus,
                            ResponsibleName = y2.ResponsibleName,
                            AuthorName = y2.AuthorName,
                            ModifierName = y2.ModifierName,
                            GroupName = g.Name
                        }
                          into y3
                        join ty in context.Models
                        on y3.x.TypeId equals ty.Id
                        select new
                        {
                            // TypeId is matched against context.Models, not a separately named
                            // types set, and the model's Name becomes TypeName.
                            x = y3.x,
                            StateName = y3.StateName,
                            StringStatusColor = y3.StringStatusColor,
                            FinalStatus = y3.FinalStatus,
                            ResponsibleName = y3.ResponsibleName,
                            AuthorName = y3.AuthorName,
                            ModifierName = y3.ModifierName,
                            GroupName = y3.GroupName,
                            TypeName = ty.Name
                        }
                        into y4
                        join p in context.Projects
                        on y4.x.ProjectId equals p.Id
                        select new
                        {
                            // ProjectId is resolved against Projects. After this step every
                            // required lookup has been applied.
                            x = y4.x,
                            StateName = y4.StateName,
                            StringStatusColor = y4.StringStatusColor,
                            FinalStatus = y4.FinalStatus,
                            ResponsibleName = y4.ResponsibleName,
                            AuthorName = y4.AuthorName,
                            ModifierName = y4.ModifierName,
                            GroupName = y4.GroupName,
                            TypeName = y4.TypeName,
                            ProjectName = p.Name
                        }
                         into y5
                        from r in context.Reasons.Where(m => m.Id == y5.x.ReasonId).DefaultIfEmpty()
                        select new
                        {
                            // Reasons is the only optional lookup. The Where plus DefaultIfEmpty
                            // pair acts as a left join, so an article whose ReasonId matches no
                            // reason still yields one row with r null. The conditional then gives
                            // ReasonName null instead of failing.
                            x = y5.x,
                            StateName = y5.StateName,
                            StringStatusColor = y5.StringStatusColor,
                            FinalStatus = y5.FinalStatus,
                            ResponsibleName = y5.ResponsibleName,
                            AuthorName = y5.AuthorName,
                            ModifierName = y5.ModifierName,
                            GroupName = y5.GroupName,
                            TypeName = y5.TypeName,
                            ProjectName = y5.ProjectName,
                            ReasonName = (r == null ? null : r.Name)
                        };
            // ToList runs the query and brings every matching row into memory. The Select then
            // builds each ArticleOpenedInfo outside the database. FirstOrDefault keeps only the
            // first result, so if the joins produce more than one row, for example two reasons
            // sharing an Id, the others are discarded. When no row remains, the method returns
            // null.
            return query.ToList().Select(z => new ArticleOpenedInfo
                        {
                            Id = z.x.Id,
                            AuthorId = z.x.AuthorId,
                            ClassId = z.x.ClassId,
                            Content = z.x.Content,
                            OpenedDate = z.x.OpenedDate,
                            Description = z.x.Description,
                            GroupId = z.x.GroupId,
                            HitTotal = z.x.HitTotal,
                            InterfaceId = z.x.InterfaceId,
                            Keyword = z.x.Keyword,
                            ModifiedDate = z.x.ModifiedDate,
                            ModifierId = z.x.ModifierId,
                            ProjectId = z.x.ProjectId,
                            Public = z.x.Public,
                            RatingTotal = z.x.RatingTotal,
                            ReasonId = z.x.ReasonId,
                            ResponsibleId = z.x.ResponsibleId,
                            StateId = z.x.StateId,
                            PreviousStateId = z.x.PreviousStateId,
                            StrId = z.x.StrId,
                            Title = z.x.Title,
                            TypeId = z.x.TypeId,
                            Url = z.x.Url,
                            StateName = z.StateName,
                            StringStatusColor = z.StringStatusColor,
                            FinalStatus = z.FinalStatus,
                            ResponsibleName = z.ResponsibleName,
                            AuthorName = z.AuthorName,
                            ModifierName = z.ModifierName,
                            GroupName = z.GroupName,
                            TypeName = z.TypeName,
                            ProjectName = z.ProjectName,
                            ReasonName = z.ReasonName
                        }).FirstOrDefault();
        }

    }
}
