using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Accessor to the time_statusInfo table.
    /// </summary>
    public class TimeStatusDAO : BaseDAO<TimeStatusInfo, BaseContext>
    {
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="context">BaseContext context</param>
        public TimeStatusDAO(BaseContext context)
            : base(context)
        {
        }

        #region overrides
        /// <summary>
        /// Description: Update a record and commit the changes in the database
        /// </summary>
        /// <param name="record">object record</param>
        [ExceptionCallHandler]
        public override void Update(TimeStatusInfo record)
        {
            // Searches only the tracked entities in Local for the (TimeId, StatusId) pair. If one
            // is found, the values are copied onto it so that no duplicate instance is attached.
            TimeStatusInfo objectUpdate = context.TimeStatus.Local.Where(x => x.TimeId == record.TimeId && x.StatusId == record.StatusId).FirstOrDefault();

            if (objectUpdate != null)
            {
                context.Entry(objectUpdate).CurrentValues.SetValues(record);
            }
            else
            {
                // Nothing is tracked for the pair, so the record is attached and all of its
                // columns are written.
                this.context.Entry(record).State = System.Data.Entity.EntityState.Modified;
            }
            context.SaveChanges();
        }

        /// <summary>
        /// Listbys the time.
        /// </summary>
        /// <param name="timeId">The time identifier.</param>
        /// <returns></returns>
        public List<TimeStatusInfo> ListbyTime(int timeId)
        {
            // Uses List2, so pairs with a final status are left out. ListbyStatus and ListbyModel
            // keep them.
            return List2(x => x.TimeId == timeId);
        }

        /// <summary>
        /// Listbys the status.
        /// </summary>
        /// <param name="statusId">The status identifier.</param>
        /// <returns></returns>
        public List<TimeStatusInfo> ListbyStatus(int statusId)
        {
            return List(x => x.StatusId == statusId);
        }

        /// <summary>
        /// Listbys the model.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <returns></returns>
        public List<TimeStatusInfo> ListbyModel(int modelId)
        {
            // Pairs belonging to any time of the model. The time subquery runs inside the same
            // query.
            return List(x => context.Times.Where(y => y.ModelId == modelId).Select(y => y.Id).Contains((int)x.TimeId));
        }

        /// <summary>
        /// Allow list the records from the data base
        /// </summary>
        /// <param name="filter">a filtered expression</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public override List<TimeStatusInfo> List(System.Linq.Expressions.Expression<System.Func<TimeStatusInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                filter = x => true;
            }

            var result = context.TimeStatus.Where<TimeStatusInfo>(filter);
            var resultstatus = context.Status;

            // An inner join, so pairs whose status row is missing are dropped. The status name and
            // colour come from Status.
            var join = result.Join(resultstatus, time => time.StatusId, sta => sta.Id, (time, sta) =>
            new { time, sta.Name, sta.BackgroundColorRgb });

            // The results are new, untracked objects. Only StatusId, StatusName, TimeId, Timer and
            // StringStatusColor are filled in.
            List<TimeStatusInfo> list = join.ToList().Select(y => new TimeStatusInfo
            {
                StatusId = y.time.StatusId,
                StatusName = y.Name,
                TimeId = y.time.TimeId,
                Timer = y.time.Timer,
                StringStatusColor = y.BackgroundColorRgb

            }).ToList();
            return list;
        }

        /// <summary>
        /// Description: Lists the records joined with their non-final statuses
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<TimeStatusInfo> List2(System.Linq.Expressions.Expression<System.Func<TimeStatusInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                filter = x => true;
            }

            var result = context.TimeStatus.Where<TimeStatusInfo>(filter);
            // Only statuses with Final equal to 0 take part in the join.
            var resultstatus = context.Status.Where(x=>x.Final==0);

            var join = result.Join(resultstatus, time => time.StatusId, sta => sta.Id, (time, sta) =>
            new { time, sta.Name, sta.BackgroundColorRgb });

            List<TimeStatusInfo> list = join.ToList().Select(y => new TimeStatusInfo
            {
                StatusId = y.time.StatusId, 
                StatusName = y.Name, 
                TimeId = y.time.TimeId, 
                Timer = y.time.Timer,
                StringStatusColor = y.BackgroundColorRgb

            }).ToList();
            return list;
        }
        #endregion overrides

        #region Custom Methods
        /// <summary>
        /// Description: This method allows the value of the field of the clock through id<param name="stadusId"/>
        /// and id <param name="timeId"/>
        /// </summary>
        /// <param name="statusId"></param>
        /// <param name="timeId"></param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public bool GetTimer(int statusId, int timeId)
        {
            bool result = false;
            // A missing pair returns false, the same as a pair whose timer is off.
            var query = context.TimeStatus.Where(x => x.StatusId == statusId && x.TimeId == timeId).FirstOrDefault();

            if (query != null)
            {
                result = query.Timer;
            }

            return result;
        }

        /// <summary>
        /// Description: This method adds a record for each status of the model to the time <param name="timeId"/>
        /// </summary>
        /// <param name="timeId"></param>
        [ExceptionCallHandler]
        public void AddbyTime(int timeId, int? modelId)
        {
            // ToList runs before the Select so the TimeStatusInfo objects are built in memory,
            // because LINQ to Entities cannot construct entity types inside a query. One row is
            // created per status of the model, each with Timer off.
            var query = context.Status.Where(x => x.ModelId == modelId).Select(s => s.Id).ToList().Select(y => new TimeStatusInfo
            {
                TimeId = timeId,
                StatusId = y,
                Timer = false
            });
            // Rows already present for the time are not checked before adding. A model with no
            // statuses adds nothing.
            context.TimeStatus.AddRange(query);
            context.SaveChanges();
        }

        /// <summary>
        /// Description: This method deletes the records of the time <param name="timeId"/>
        /// </summary>
        /// <param name="timeId"></param>
        [ExceptionCallHandler]
        public void DeletebyTime(int timeId)
        {
            context.TimeStatus.RemoveRange(context.TimeStatus.Where(x => x.TimeId == timeId));
            context.SaveChanges();
        }

        /// <summary>
        /// Add by status 
        /// </summary>
        /// <param name="statusId"></param>
        [ExceptionCallHandler]
        public void AddbyStatus(int statusId, int? modelId)
        {
            // Creates one row per time of the model for the new status, each with Timer off, built
            // in memory for the same reason as AddbyTime.
            var query = context.Times.Where(x => x.ModelId == modelId).Select(s => s.Id).ToList().Select(y => new TimeStatusInfo
            {
                TimeId = y,
                StatusId = statusId,
                Timer = false
            });

            // Existing rows for the status are not checked before adding. All rows are inserted by
            // the single SaveChanges.
            context.TimeStatus.AddRange(query);
            context.SaveChanges();
        }

        /// <summary>
        /// Deletes the byStatus.
        /// </summary>
        /// <param name="statusId">The status id.</param>
        [ExceptionCallHandler]
        public void DeletebyStatus(int statusId)
        {
            // The status's rows are loaded, marked as deleted, and removed by one SaveChanges.
            context.TimeStatus.RemoveRange(context.TimeStatus.Where(x => x.StatusId == statusId));
            context.SaveChanges();
        }
        #endregion Custom Methods
    }
}
