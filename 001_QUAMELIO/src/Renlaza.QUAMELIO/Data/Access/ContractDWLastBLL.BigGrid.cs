/*
 * Builds the item list for the large grid by fetching only a fixed set of columns from the given
 * query and copying them into new item objects. The query is filtered and run by the caller's
 * provider, and the entities are built afterwards in memory.
 */
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Entities;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Renlaza.ASMS.Entities;
namespace Renlaza.QUAMELIO.Data.Access
{
    public partial class ItemDWLastDAO : ItemDAO<Entities.ItemDWLastInfo>
    {
        /// <summary>
        /// Returns one new item per row of the query, in query order, or an empty list if the query
        /// has no rows. Properties missing from the projection keep their default values.
        /// </summary>
        public override List<Entities.ItemDWLastInfo> ListBig(IQueryable<Entities.ItemDWLastInfo> query)
        {
           
            // The anonymous projection is translated into the query, so only these columns are
            // read. The first ToList runs it, and the second Select then builds the entities
            // outside the query. CurrentTime is filled from CurrentProgress in both steps, so the
            // two properties always hold the same value.
            return query.Select(z => new
            {
                z.Id,
                z.IdbyProject,
                z.Subject,
                z.Type,
                z.StateId,
                StatusName = z.StateName,
                z.BackgroundColorRgb,
                z.ServiceName,
                z.CategoryName,
                z.ResponsibleName,
                z.OpenedDate,
                z.ModifiedDate,
                z.AddDate1,
                z.AddDate2,
                z.ResponsibleId,
                z.ProjectId,
                z.ProjectName,
                CurrentTime = z.CurrentProgress,
                z.CurrentProgress,
                z.EstimatedTime,
                z.ModelId,
                z.ModelName,
                z.GroupId,
                z.GroupName,
                z.FinalStatus
            }).ToList().Select(z => new Entities.ItemDWLastInfo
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
                CurrentTime = z.CurrentProgress,       
                CurrentProgress = z.CurrentProgress,  
                EstimatedTime = z.EstimatedTime,     
                ModelId = z.ModelId,           
                ModelName = z.ModelName,         
                GroupId  = z.GroupId,           
                GroupName = z.GroupName,         
                FinalStatus = z.FinalStatus,
                
            }).ToList();
        }
    }
}
