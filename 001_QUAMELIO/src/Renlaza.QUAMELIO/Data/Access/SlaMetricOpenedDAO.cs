using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class SlaMetricOpenedDAO : BaseDAO<SlaMetricOpenedInfo, QUAMELIOContext>
    {
        public SlaMetricOpenedDAO(QUAMELIOContext context) : base(context)
        {

        }

        /// <summary>
        /// Borra el SlaMetricInfo que está con el id pasado por parámetro
        /// </summary>
        /// <param name="metricId"></param>
        /// <param name="slaId"></param>
        public void Delete(int metricId, int slaId)
        {
            // Only the composite key is needed, since a delete touches nothing but the key
            // columns.
            var slaMetric = new SlaMetricOpenedInfo() { MetricId = metricId, SlaId = slaId };
            Delete(slaMetric);
        }

        /// <summary>
        /// Borra el SlaMetricInfo que está con el id de la entidad pasada por parámetro
        /// </summary>
        /// <param name="item"></param>
        [ExceptionCallHandler]
        public override void Delete(SlaMetricOpenedInfo item)
        {
            // Reuse an instance already tracked with the same SlaId and MetricId, because
            // attaching a second instance with that key makes Entity Framework throw. Otherwise
            // the given item is attached as a key-only stub.
            var serviceEntry = context.SlaMetricOpeneds.Local.FirstOrDefault(x => x.SlaId == item.SlaId && x.MetricId == item.MetricId) ?? item;
            context.Entry(serviceEntry).State = EntityState.Deleted;
            // Saves at once. If no row matches the key, Entity Framework raises a concurrency
            // exception that no row was affected.
            context.SaveChanges();
        }

        /// <summary>
        /// Lista los registros de relacion entre métricas y SLAS, SLA
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <returns>Lista de slas que cumplen con el filtro</returns>
        [ExceptionCallHandler]
        public override List<SlaMetricOpenedInfo> List(Expression<Func<SlaMetricOpenedInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                // A null filter matches every row.
                filter = x => true;
            }

            // Both joins are inner joins, so a link whose metric or SLA row is missing is left
            // out. The filter runs before the joins, so it can only use link-table columns.
            // Sorting by metric name happens in the query.
            return context.SlaMetricOpeneds.Where(filter).Join(context.Metrics, x => x.MetricId, y => y.Id, (x, y) => new
            {
                x,
                MetricName = y.Name,
                y.LimitType
            }).Join(context.SlaOpeneds, x => x.x.SlaId, y => y.Id, (x, y) => new
            {
                x,
                SlaName = y.Name
            }).OrderBy(x => x.x.MetricName).ToList().Select(z => new SlaMetricOpenedInfo
            {
                SlaId = z.x.x.SlaId,
                MetricId = z.x.x.MetricId,
                Limit = z.x.x.Limit,
                MetricName = z.x.MetricName,
                LimitType = z.x.LimitType,
                SlaName = z.SlaName
            }).ToList();
        }

        /// <summary>
        /// Lista los registros de relacion entre métricas y SLAS, SLA que corresponden a Tipo "Mayor que" o "Menor que"
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <returns>Lista de slas que cumplen con el filtro</returns>
        [ExceptionCallHandler]
        public List<SlaMetricOpenedInfo> ListRules(Expression<Func<SlaMetricOpenedInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                filter = x => true;
            }

            // Joins only metrics, so SlaName is left unset and the order is not defined.
            return context.SlaMetricOpeneds.Where(filter).Join(context.Metrics, x => x.MetricId, y => y.Id, (x, y) => new
            {
                x,
                MetricName = y.Name,
                y.LimitType,
                y.LastDate
            }).ToList().Select(z => new SlaMetricOpenedInfo
            {
                SlaId = z.x.SlaId,
                MetricId = z.x.MetricId,
                Limit = z.x.Limit,
                MetricName = z.MetricName,
                LimitType = z.LimitType,
                LastDate = z.LastDate
            }).ToList();
        }

        /// <summary>
        /// Obtiene las SlaMetricInfo que tienen el sla pasado por parámetro
        /// </summary>
        /// <param name="slaId"></param>
        /// <returns></returns>
        public List<SlaMetricOpenedInfo> ListbySLA(int slaId)
        {
            return List(x => x.SlaId == slaId);
        }

        /// <summary>
        /// Obtiene las SlaMetricInfo que tienen el sla pasado por parámetro
        /// </summary>
        /// <param name="slaId"></param>
        /// <returns></returns>
        public List<SlaMetricOpenedInfo> ListRulesbySLA(int slaId)
        {
            return ListRules(x => x.SlaId == slaId);
        }

        /// <summary>
        /// Obtiene las SlaMetricInfo que tienen la métrica pasada por parámetro
        /// </summary>
        /// <param name="metricId"></param>
        /// <returns></returns>
        public List<SlaMetricOpenedInfo> ListbyMetric(int metricId)
        {
            return List(x => x.MetricId == metricId);
        }

        /// <summary>
        /// Obtiene las SlaMetricInfo que tienen la métrica pasada por parámetro
        /// </summary>
        /// <param name="metricId"></param>
        /// <returns></returns>
        public List<SlaMetricOpenedInfo> ListRulesbyMetric(int metricId)
        {
            return ListRules(x => x.MetricId == metricId);
        }
    }
}
