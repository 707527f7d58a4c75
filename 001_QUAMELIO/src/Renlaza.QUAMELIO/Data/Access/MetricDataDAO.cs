using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Metric Data DAO
    /// </summary>
    public class MetricDataDAO : BaseDAO<MetricDataInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        public MetricDataDAO(QUAMELIOContext context) : base(context)
        {
        }

        /// <summary>
        /// Obtiene el ultimo dato de la metrica por el Idencificador del servicio y el identificador de la metrica
        /// </summary>
        /// <param name="metricId">metricId identificador de la metrica</param>
        /// <param name="serviceId">serviceId identificador del servicio</param>
        /// <returns></returns>
        [ExceptionCallHandler(PolicyType.ThrowNewException)]
        public virtual MetricDataInfo GetLast(int metricId, int serviceId) =>
                (from x in context.MetricsData.Where(x => x.MetricId == metricId && x.ServiceId == serviceId)
                 orderby x.Date descending
                 select x
                 ).FirstOrDefault();

        /// <summary>
        /// Devuelve listado del ultimo valor de las metricas por el identificador del servicio
        /// </summary>
        /// <param name="serviceId"></param>
        /// <returns></returns>
        [ExceptionCallHandler(PolicyType.ThrowNewException)]
        public virtual List<MetricDataInfo> ListLastbyService(int serviceId) =>
            (from x in context.MetricsData
             group x by new
             {
                 // Groups every metric row, not only this service's, by metric and service. The
                 // serviceId filter applies only on the join side below. The latest date per pair
                 // is then joined back to recover the full row.
                 x.MetricId,
                 x.ServiceId
             } into z
             select new
             {
                 // The join key is (MetricId, ServiceId, Date), so two rows sharing the latest
                 // date for a pair are both returned. Example: metric 3 with rows dated day 1 and
                 // day 2 yields only the day-2 row.
                 z.Key.MetricId,
                 z.Key.ServiceId,
                 Date = z.Max(x => x.Date)
             }).Join(
                 context.MetricsData.Where(x => x.ServiceId == serviceId),
                 x => new
                 {
                     x.MetricId,
                     x.ServiceId,
                     x.Date
                 }
                 , y => new
                 {
                     y.MetricId,
                     y.ServiceId,
                     y.Date
                 }, (x, y) => new
                 {
                     y
                 }
                 ).Select(z => z.y).ToList();

        /// <summary>
        /// Devuelve listado del ultimo valor de las metricas por el identificador de la metrica
        /// </summary>
        /// <param name="metricId"></param>
        /// <returns></returns>
        [ExceptionCallHandler(PolicyType.ThrowNewException)]
        public virtual List<MetricDataInfo> ListLastbyMetric(int metricId) =>
            (from x in context.MetricsData
             group x by new
             {
                 // Same query as ListLastbyService, but the join side filters on metricId, giving
                 // the latest row for each service that has data for this metric.
                 x.MetricId,
                 x.ServiceId
             } into z
             select new
             {
                 // Rows that tie on the latest date for a metric and service are all returned, as
                 // in ListLastbyService.
                 z.Key.MetricId,
                 z.Key.ServiceId,
                 Date = z.Max(x => x.Date)
             }).Join(
                 context.MetricsData.Where(x => x.MetricId == metricId),
                 x => new
                 {
                     x.MetricId,
                     x.ServiceId,
                     x.Date
                 }
                 , y => new
                 {
                     y.MetricId,
                     y.ServiceId,
                     y.Date
                 }, (x, y) => new
                 {
                     y
                 }
                 ).Select(z => z.y).ToList();
    }
}
