using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase TimeSlaClosedDAO
    /// </summary>
    public class TimeSlaClosedDAO : BaseDAO<TimeSlaClosedInfo, BaseContext>
    {
        /// <summary>
        /// Constructor TimeSlaClosedDAO
        /// </summary>
        /// <param name="context">Contexto que permite acceder a la BD</param>
        public TimeSlaClosedDAO(BaseContext context) : base(context)
        {

        }

        /// <summary>
        /// Methot Delete for TimeSLA database 
        /// </summary>
        /// <param name="slaId">SLA id</param>
        /// <param name="timeId">Time id</param>
        public void Delete(Int32 slaId, Int32 timeId)
        {
            // Builds an object holding only the key values. The override below deletes by key when
            // no tracked copy exists.
            Delete(new TimeSlaClosedInfo { SlaId = slaId, TimeId = timeId });
        }

        /// <summary>
        /// Method DAO overwrite to Delete  
        /// </summary>
        /// <param name="item">Parameter that represents the entity that you want to remove</param>
        [ExceptionCallHandler(PolicyType.BUSINESS)]
        public override void Delete(TimeSlaClosedInfo item)
        {
            // Reuses a tracked instance with the same SlaId and TimeId. Attaching the stub
            // alongside it would throw a duplicate-key error.
            TimeSlaClosedInfo entity = context.TimeSlaCloseds.Local.FirstOrDefault(x => x.SlaId == item.SlaId && x.TimeId == item.TimeId);
            if (entity == null)
                entity = item;

            context.Entry(entity).State = EntityState.Deleted;
            context.SaveChanges();

        }

        /// <summary>
        /// Method DAO overwrite to List
        /// </summary>
        /// <param name="filter">Expresion to filter the list</param>
        /// <returns>Returns a list</returns>
        [ExceptionCallHandler(PolicyType.BUSINESS)]
        public override List<TimeSlaClosedInfo> List(Expression<Func<TimeSlaClosedInfo, bool>> filter = null)
        {
            // A null filter means every row.
            if (filter == null)
                filter = x => true;

            var query = context.TimeSlaCloseds.Where(filter);
            // This is an inner join, so rows whose TimeId has no matching Time are left out.
            // ToList runs the query first; the new TimeSlaClosedInfo objects are then built in
            // memory, because a mapped entity type cannot be constructed inside a LINQ to Entities
            // query. The results are not tracked.
            return query.Join(context.Times, sla => sla.TimeId, time => time.Id, (sla, time) => new { sla, TimeName = time.Name })
            .ToList().
            Select(y => new TimeSlaClosedInfo
            {
                SlaId = y.sla.SlaId,
                TimeId = y.sla.TimeId,
                TimeName = y.TimeName,
                // Objetivo
                Target = y.sla.Target,
                // Cumplimiento
                Compliance = y.sla.Compliance,
                Priority = y.sla.Priority
            }).ToList();
        }

        /// <summary>
        /// Method that lists the entities of an SLA
        /// </summary>
        /// <param name="slaId">SLA Id</param>
        /// <returns>Returns a list</returns>
        public List<TimeSlaClosedInfo> ListbySLA(Int32 slaId)
        {
            return List(x => x.SlaId == slaId);
        }

        /// <summary>
        /// Method that lists the entities of an SLA whose times belong to a model
        /// </summary>
        /// <param name="slaId">SLA Id</param>
        /// <param name="modelId">Model Id</param>
        /// <returns>Returns a list</returns>
        public List<TimeSlaClosedInfo> ListbySLA(Int32 slaId, int modelId)
        {
            // The Times subquery is translated into the same SQL statement, so the time ids are
            // never loaded into memory.
            return List(x => x.SlaId == slaId && context.Times.Where(y => y.ModelId == modelId).Select(y => y.Id).Contains(x.TimeId.Value));
        }

        /// <summary>
        /// Method that allow to verify if the previous TimeSla exist
        /// </summary>
        /// <param name="slaId">SLA Id</param>
        /// <param name="timeId">Time Id</param>
        /// <returns>Return True or False</returns>
        [ExceptionCallHandler(PolicyType.BUSINESS)]
        public Boolean Exist(Int32 slaId, Int32 timeId)
        {
            // Returns true when at least one row has this SLA and time pair.
            return context.TimeSlaCloseds.Where(x => x.SlaId == slaId && x.TimeId == timeId).Count() > 0;
        }

        /// <summary>
        /// Method that allow delete the TimeSLA entity by SLA id
        /// </summary>
        /// <param name="slaId">SLA Id</param>
        [ExceptionCallHandler(PolicyType.BUSINESS)]
        public void DeletebySla(Int32 slaId)
        {
            // Loads all rows for the SLA, then deletes them on save. An SLA with no rows writes
            // nothing.
            context.TimeSlaCloseds.RemoveRange(context.TimeSlaCloseds.Where(x => x.SlaId == slaId));
            context.SaveChanges();
        }

        /// <summary>
        /// Method that allow delete the TimeSLA entity by Time id
        /// </summary>
        /// <param name="timeId">Time Id</param>
        [ExceptionCallHandler(PolicyType.BUSINESS)]
        public void DeletebyTime(Int32 timeId)
        {
            context.TimeSlaCloseds.RemoveRange(context.TimeSlaCloseds.Where(x => x.TimeId == timeId));
            context.SaveChanges();
        }
    }
}
