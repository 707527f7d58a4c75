/*
 * Builds display-ready lists of opened items. It takes a query of items supplied by the caller and
 * adds names from the status, service, category, user, project, group and model tables, plus
 * time-tracking figures. The single List override runs the joined query once against the data
 * source. It then copies each flat row into a new ItemOpened in memory.
 */
namespace Renlaza.QUAMELIO.Data.Access
{
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Data.Context;

    using System.Collections.Generic;
    using System.Linq;

    public partial class ItemOpenedDAO : ItemDAO<ItemOpened>
    {
        /// <summary>
        /// The caller's query may already be filtered or ordered, and these joins are composed onto
        /// it as one query. The joins are inner joins, so an item is dropped if its state, service,
        /// category, responsible user, project, group or model has no matching row.
        /// </summary>
        public override List<ItemOpened> List(IQueryable<ItemOpened> query)
        {
            // GroupJoin followed by DefaultIfEmpty acts as a left join on three keys: the model's
            // TimeId, the item Id and the item Type. An item with no time row is still kept, but
            // an item with two matching time rows appears twice. The two anonymous keys must have
            // matching member names and types, which is why .Value unwraps the nullable side on
            // each. The first ToList ends the translated query and fetches only the listed
            // columns. The Select after it builds each ItemOpened in memory, and any ItemOpened
            // property not assigned there keeps its default value.
            var response = (from item in query
                            join state in context.Status on item.StateId equals state.Id
                            join service in context.ServiceOpened on item.ServiceId equals service.Id
                            join category in context.CategoriesOpened on item.CategoryId equals category.Id
                            join user in context.Users on item.ResponsibleId equals user.Id
                            join project in context.Projects on item.ProjectId equals project.Id
                            join grp in context.Groups on item.GroupId equals grp.Id
                            join model in context.Models on item.ModelId equals model.Id
                            select new { x = item, StateName = state.Name, StringStatusColor = state.BackgroundColorRgb, ServiceName = service.Name, CategoryName = category.Name, ResponsibleName = user.Name, ProjectName = project.Name, GroupName = grp.Name, ModelName = model.Name, model.TimeId })
                            .GroupJoin(this.context.TimeOpenedDatas, 
                            temp => new { TimeId = temp.TimeId.Value , ItemId = temp.x.Id , Type = temp.x.Type }, 
                            timedata => new { TimeId = timedata.TimeId, ItemId = timedata.ItemId, Type = timedata.Type.Value }, 
                            (temp, timedata) => new { x = temp, y = timedata.DefaultIfEmpty()})
                            .SelectMany(z => z.y.Select(m => new { x = z.x, CurrentTime = m.Time, CurrentProgress = m.Progress, EstimatedTime = m.EstimatedTime }))
                            .Select(z => new { z.x.x.Id, z.x.x.IdbyProject, z.x.x.Subject, z.x.x.Type, z.x.x.StateId, StatusName = z.x.StateName, BackgroundColorRgb = z.x.StringStatusColor, z.x.ServiceName, z.x.x.CategoryId, z.x.CategoryName, z.x.ResponsibleName, z.x.x.OpenedDate, z.x.x.ModifiedDate, z.x.x.AddDate1, z.x.x.AddDate2, z.x.x.ResponsibleId, z.x.x.ProjectId, z.x.ProjectName, z.CurrentTime, z.CurrentProgress, z.EstimatedTime, z.x.x.ModelId, z.x.ModelName, z.x.x.GroupId, z.x.GroupName, z.x.x.Rev, z.x.x.AddInt1, z.x.x.AddInt4, z.x.x.AddInt8, z.x.x.AddStr2})
                            .ToList()
                            .Select(z => new ItemOpened
                            {
                                Id = z.Id,
                                IdbyProject = z.IdbyProject,
                                Subject = z.Subject,
                                Type = z.Type,
                                StateId = z.StateId,
                                StateName = z.StatusName,
                                BackgroundColorRgb = z.BackgroundColorRgb, 
								ServiceName = z.ServiceName,
                                CategoryId = z.CategoryId,
                                CategoryName = z.CategoryName,
                                ResponsibleName = z.ResponsibleName,
                                OpenedDate = z.OpenedDate,
                                ModifiedDate = z.ModifiedDate,
                                AddDate1 = z.AddDate1,
                                AddDate2 = z.AddDate2,
                                ResponsibleId = z.ResponsibleId,
                                ProjectId = z.ProjectId,
                                ProjectName = z.ProjectName,
                                CurrentTime = z.CurrentTime,
                                CurrentProgress = z.CurrentProgress,
                                EstimatedTime = z.EstimatedTime,
                                ModelId = z.ModelId,
                                ModelName = z.ModelName,
                                GroupId = z.GroupId,
                                GroupName = z.GroupName,
                                Rev = z.Rev,
                                AddInt1 = z.AddInt1,
                                AddInt4 = z.AddInt4,
                                AddInt8 = z.AddInt8,
                                AddStr2 = z.AddStr2                                
                            })
                            .ToList();
            // A new list is built on every call, and it is empty when no item survives the joins.
            return response;
        }
    }
}
