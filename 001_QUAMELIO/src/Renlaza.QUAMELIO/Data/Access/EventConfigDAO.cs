/*
 * Reads and writes event configuration records through the Entity Framework context held by the
 * base DAO. Each update attaches the given entity as Modified and then clears the modified flag on
 * columns that operation must not touch. This lets one entity type serve three partial writes: a
 * general edit, an execution-data write and a correlation-data write. The project and schedule
 * lookups either query the context directly or reuse the name-sorted List, and every write saves
 * at once.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Data;
using Renlaza.Common.Exceptions;
using Renlaza.QUAMELIO.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Remoting.Contexts;


namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// DAO object for Events config
    /// </summary>
    public class EventConfigDAO : BaseDAO<EventConfigInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">Context instance</param>
        public EventConfigDAO(QUAMELIOContext context) : base(context)
        {
        }

        /// <summary>
        /// Delete an object, without need to get it first
        /// </summary>
        /// <param name="id">Object's id</param>
        public void Delete(int id)
        {
            // Passes a new entity carrying only the key, so the row is not loaded before the base
            // Delete runs; all other properties keep their defaults.
            Delete(new EventConfigInfo() { Id = id });
        }

        /// <summary>
        /// Update an object
        /// </summary>
        /// <param name="item">Object to update</param>
        [ExceptionCallHandler]
        public override void Update(EventConfigInfo item)
        {
            // Setting State to Modified attaches the item and flags every mapped property as
            // modified. The exclusions must come after this line, because setting the state again
            // would reset them.
            context.Entry(item).State=EntityState.Modified;

            // A null, empty or whitespace-only Password keeps the stored DBPassword. Any other
            // value lets DBPassword be written with whatever the item holds.
            if (string.IsNullOrWhiteSpace(item.Password))
                context.Entry(item).Property(x => x.DBPassword).IsModified = false;
            // The execution date and the correlation fields are left as stored, so a general edit
            // never overwrites values written by UpdateExecution or UpdateCorrelation.
            context.Entry(item).Property(x => x.LastExecutionDate).IsModified = false;
            context.Entry(item).Property(x => x.Correlation).IsModified = false;
            context.Entry(item).Property(x => x.CorrelationClause).IsModified = false;

            // Issues a single UPDATE containing only the columns still flagged as modified.
            context.SaveChanges();
        }

        /// <summary>
        /// Update the execution data of an object
        /// </summary>
        /// <param name="item">Object to update</param>
        [ExceptionCallHandler]
        public void UpdateExecution(EventConfigInfo item)
        {
            // Uses the same attach-then-exclude pattern, so LastExecutionDate and any property not
            // excluded below are written. A property later added to the entity is written here too
            // unless it is excluded.
            context.Entry(item).State = EntityState.Modified;
            context.Entry(item).Property(x => x.Name).IsModified = false;
            context.Entry(item).Property(x => x.ServerName).IsModified = false;
            context.Entry(item).Property(x => x.UserName).IsModified = false;
            context.Entry(item).Property(x => x.DomainName).IsModified = false;
            context.Entry(item).Property(x => x.DBPassword).IsModified = false;
            context.Entry(item).Property(x => x.LogName).IsModified = false;
            context.Entry(item).Property(x => x.SourceName).IsModified = false;
            context.Entry(item).Property(x => x.Description).IsModified = false;
            context.Entry(item).Property(x => x.IsActive).IsModified = false;
            context.Entry(item).Property(x => x.ProjectId).IsModified = false;
            context.Entry(item).Property(x => x.ScheduleId).IsModified = false;
            context.Entry(item).Property(x => x.Correlation).IsModified = false;
            context.Entry(item).Property(x => x.CorrelationClause).IsModified = false;
            context.SaveChanges();
        }
        /// <summary>
        /// Update the correlation data of an object
        /// </summary>
        /// <param name="item">Object to update</param>
        [ExceptionCallHandler]
        public void UpdateCorrelation(EventConfigInfo item)
        {
            // Mirrors UpdateExecution, except that Correlation and CorrelationClause are written
            // and LastExecutionDate is kept as stored.
            context.Entry(item).State = EntityState.Modified;
            context.Entry(item).Property(x => x.Name).IsModified = false;
            context.Entry(item).Property(x => x.ServerName).IsModified = false;
            context.Entry(item).Property(x => x.UserName).IsModified = false;
            context.Entry(item).Property(x => x.DomainName).IsModified = false;
            context.Entry(item).Property(x => x.DBPassword).IsModified = false;
            context.Entry(item).Property(x => x.LogName).IsModified = false;
            context.Entry(item).Property(x => x.SourceName).IsModified = false;
            context.Entry(item).Property(x => x.Description).IsModified = false;
            context.Entry(item).Property(x => x.IsActive).IsModified = false;
            context.Entry(item).Property(x => x.ProjectId).IsModified = false;
            context.Entry(item).Property(x => x.ScheduleId).IsModified = false;
            context.Entry(item).Property(x => x.LastExecutionDate).IsModified = false;
            context.SaveChanges();
        }



        /// <summary>
        /// Get by Schedule
        /// </summary>
        /// <param name="scheduleId">Schedule id</param>
        /// <returns>one object</returns>
        [ExceptionCallHandler]
        public EventConfigInfo GetbySchedule(int scheduleId)
        {
            // Returns null when no configuration uses the schedule. When several do, the query
            // imposes no order, so which one comes back is not fixed.
            return context.EventConfigs.FirstOrDefault(x => x.ScheduleId == scheduleId);
        }

        /// <summary>
        /// List object according a filter
        /// </summary>
        /// <param name="filter">Filter expression</param>
        /// <returns>List of objects</returns>
        public override List<EventConfigInfo> List(Expression<Func<EventConfigInfo, bool>> filter = null)
        {
            // A null filter is passed on to the base List unchanged, and whatever it returns is
            // sorted by Name.
            return base.List(filter)
                .OrderBy(x => x.Name)
                .ToList();

        }

        /// <summary>
        /// List objects by ProjectId
        /// </summary>
        /// <param name="projectId">Project id</param>
        /// <returns>List of objects</returns>
        public List<EventConfigInfo> ListbyProject(int projectId)
        {
            // Goes through the overridden List, so the results arrive sorted by Name; the extra
            // ToList builds another list.
            return List(x => x.ProjectId == projectId)
                .ToList();

        }
    }
}
