/*
 * Turns a query over the data-warehouse item entity into a materialized list that holds only a
 * fixed set of columns. The first projection runs inside the query provider. Its ToList executes
 * the query. The second projection then builds ItemDWLastInfo objects in memory, so the entity
 * type is never constructed inside the provider's query.
 */
namespace Renlaza.QUAMELIO.Data.Access
{
    using System.Collections.Generic;

    using System.Linq;

    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Clase para el manejo de datos de Base Dw
    /// </summary>
    public partial class ItemDWLastDAO : ItemDAO<ItemDWLastInfo>
    {

        /// <summary>
        /// Listas the specified query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        public override List<ItemDWLastInfo> List(IQueryable<ItemDWLastInfo> query)
        {
            // Any property left out of these two projections stays at its default value in the
            // returned objects, so adding a column means adding it to both Select calls. StateName
            // passes through the anonymous type as StatusName and is mapped back to StateName. An
            // empty query gives an empty list.
            return query.Select(z => new  { Id = z.Id , IdbyProject = z.IdbyProject , Subject=z.Subject,Type=z.Type,StateId=z.StateId,StatusName=z.StateName,BackgroundColorRgb=z.BackgroundColorRgb ,ServiceName=z.ServiceName,CategoryName=z.CategoryName,ResponsibleName=z.ResponsibleName,OpenedDate=z.OpenedDate,ModifiedDate=z.ModifiedDate,AddDate1=z.AddDate1,AddDate2=z.AddDate2,ResponsibleId=z.ResponsibleId,ProjectId=z.ProjectId,ProjectName=z.ProjectName,CurrentTime=z.CurrentTime,CurrentProgress=z.CurrentProgress,EstimatedTime=z.EstimatedTime, ModelId = z.ModelId, ModelName = z.ModelName, GroupId = z.GroupId, GroupName = z.GroupName,FinalStatus=z.FinalStatus, AddInt3 = z.AddInt3
            }).ToList().Select(z => new ItemDWLastInfo {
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
                CurrentTime= z.CurrentTime,
                CurrentProgress = z.CurrentProgress,
                EstimatedTime = z.EstimatedTime,
                ModelId = z.ModelId,
                ModelName = z.ModelName,
                GroupId = z.GroupId,
                GroupName = z.GroupName,
                FinalStatus= z.FinalStatus,
                AddInt3 = z.AddInt3
            }).ToList();
        }

    }
}
