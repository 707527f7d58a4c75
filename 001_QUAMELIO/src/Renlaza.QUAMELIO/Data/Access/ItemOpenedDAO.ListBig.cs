/*
 * Builds a detailed list of opened items by joining a caller-supplied item query with its status,
 * service, category, responsible user, project, group and model lookups, then attaching per-item
 * time data. The joins are composed as one deferred query on the shared context, so nothing runs
 * against the store until the first ToList. Rows from that query are then copied into new
 * ItemOpened objects whose display-name fields are filled from the joined lookups.
 */
namespace Renlaza.QUAMELIO.Data.Access
{
    using System.Collections.Generic;
    using System.Linq;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Data.Context;
    public partial class ItemOpenedDAO : ItemDAO<ItemOpened>
    {
        /// <summary>
        /// The incoming query may already be filtered or ordered by the caller; every join below
        /// narrows or reshapes it before execution.
        /// </summary>
        public override List<ItemOpened> ListBig(IQueryable<ItemOpened> query)
        {
            // These are inner joins, so an item whose StateId has no Status row is dropped, and
            // the same holds for each lookup join that follows.
            var list = from x in query
                       join y in context.Status on x.StateId equals y.Id
                       select new { x, StateName = y.Name, StringStatusColor = y.BackgroundColorRgb };
            // Each step carries the original item forward as x.x and appends one more name field,
            // keeping earlier fields by name.
            var listService = from x in list
                              join y in context.ServiceOpened on x.x.ServiceId equals y.Id
                              select new { x.x, x.StateName, x.StringStatusColor, ServiceName = y.Name };
            var listCategory = from x in listService
                               join y in context.CategoriesOpened on x.x.CategoryId equals y.Id
                               select new { x.x, x.StateName, x.StringStatusColor, x.ServiceName, CategoryName = y.Name };
            var listUser = from x in listCategory
                           join y in context.Users on x.x.ResponsibleId equals y.Id
                           select new { x.x, x.StateName, x.StringStatusColor, x.ServiceName, x.CategoryName, ResponsibleName = y.Name };
            var listProject = from x in listUser
                              join y in context.Projects on x.x.ProjectId equals y.Id
                              select new { x.x, x.StateName, x.StringStatusColor, x.ServiceName, x.CategoryName, x.ResponsibleName, ProjectName = y.Name };
            var listGroup = from x in listProject
                            join y in context.Groups on x.x.GroupId equals y.Id
                            select new { x.x, x.StateName, x.StringStatusColor, x.ServiceName, x.CategoryName, x.ResponsibleName, x.ProjectName, GroupName = y.Name };
            // TimeId is carried along so the next join can find time records for the model this
            // item uses.
            var listModel = from x in listGroup
                            join y in context.Models on x.x.ModelId equals y.Id
                            select new { x.x, x.StateName, x.StringStatusColor, x.ServiceName, x.CategoryName, x.ResponsibleName, x.ProjectName, x.GroupName, ModelName = y.Name, y.TimeId };
            // Both sides of a composite join key must be anonymous types with the same property
            // names and types, which is why TimeId and Type are unwrapped with .Value here.
            var listTimeOpenedData = from x in listModel
                                     join y in context.TimeOpenedDatas on new { TimeId = x.TimeId.Value, ItemId = x.x.Id, Type = x.x.Type } equals new { TimeId = y.TimeId, ItemId = y.ItemId, Type = y.Type.Value } into z
                                     select new { x, y = z.DefaultIfEmpty() };
            // Flattening the grouped rows with DefaultIfEmpty makes this a left join that yields
            // one row per matching time record, so an item with two matching records appears twice
            // with the same Id.
            var listTimeICount = from query1 in listTimeOpenedData from m1 in query1.y select new { query1.x, CurrentTime = m1.Time, CurrentProgress = m1.Progress, EstimatedTime = m1.EstimatedTime };
            // The first ToList executes the composed query and brings back flat rows; the Select
            // after it runs in memory.
            var data = listTimeICount.Select(z => new
            {
                Id = z.x.x.Id,
                IdbyProject = z.x.x.IdbyProject,
                Subject = z.x.x.Subject,
                Type = z.x.x.Type,
                StateId = z.x.x.StateId,
                StatusName = z.x.StateName,
                BackgroundColorRgb = z.x.StringStatusColor,
                ServiceName = z.x.ServiceName,
                CategoryName = z.x.CategoryName,
                ResponsibleName = z.x.ResponsibleName,
                OpenedDate = z.x.x.OpenedDate,
                ModifiedDate = z.x.x.ModifiedDate,
                AddDate1 = z.x.x.AddDate1,
                AddDate2 = z.x.x.AddDate2,
                ResponsibleId = z.x.x.ResponsibleId,
                ProjectId = z.x.x.ProjectId,
                ProjectName = z.x.ProjectName,
                z.CurrentTime,
                z.CurrentProgress,
                z.EstimatedTime,
                ModelId = z.x.x.ModelId,
                ModelName = z.x.ModelName,
                GroupId = z.x.x.GroupId,
                GroupName = z.x.GroupName
            }).ToList().Select(z =>
            {
                // A new ItemOpened is built per row, so the returned objects are separate from any
                // instances the context returned.
                return new ItemOpened
                {
                    Id = z.Id,
                    IdbyProject = z.IdbyProject,
                    Subject = z.Subject,
                    Type = z.Type,
                    StateId = z.StateId,
                    StateName = z.StatusName,
                    BackgroundColorRgb = z.BackgroundColorRgb,
                    ServiceName = z.ServiceName,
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
                    GroupName = z.GroupName
                };
            }).ToList();
            // An empty input query, or one where every item misses a lookup, gives an empty list.
            return data;
        }
    }
}
