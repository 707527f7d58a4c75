using System;
using System.Collections.Generic;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Metric data list.
    /// </summary>
    [Serializable]
    public class MetricDataList
    {
        /// <summary>
        /// Gets or sets the metrics.
        /// </summary>
        /// <value>The metrics.</value>
        public List<MetricDataInfo> Metrics { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetricDataList"/> class.
        /// </summary>
        public MetricDataList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetricDataList"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public MetricDataList(List<MetricDataInfo> list)
        {
            this.Metrics = list;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="metricId">The metric id.</param>
        /// <returns>MetricDataInfo.</returns>
        private MetricDataInfo GetItem(int metricId)
        {
            // Returns null when Metrics is null or no entry has that id. If ids repeat, Find
            // returns the first match.
            MetricDataInfo item = null;

            if (this.Metrics != null)
            {
                item = this.Metrics.Find(x => x.MetricId == metricId);
            }

            return item;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="metricId">The metric id.</param>
        /// <returns>System.Nullable&lt;System.Decimal&gt;.</returns>
        public decimal? GetValue(int metricId)
        {
            // Null both when the metric is missing and when its Value is null.
            decimal? value = null;
            MetricDataInfo item = GetItem(metricId);

            if (item != null)
            {
                value = item.Value;
            }

            return value;
        }

        /// <summary>
        /// Determines whether the specified metric has current data.
        /// </summary>
        /// <param name="metricId">The metric id.</param>
        /// <returns><c>true</c> if the metric has data; otherwise, <c>false</c>.</returns>
        public bool HasData(int metricId)
        {
            bool value = false;
            MetricDataInfo item = GetItem(metricId);

            if (item != null)
            {
                // The data counts as current only when a Value exists and Date is not earlier than
                // LastDate. An equal date also counts.
                value = item.Value.HasValue && item.Date >= item.LastDate;
            }

            return value;
        }

        /// <summary>
        /// Determines whether the specified metric exceeds its limit.
        /// </summary>
        /// <param name="metricId">The metric id.</param>
        /// <returns><c>true</c> if the limit is exceeded; otherwise, <c>false</c>.</returns>
        public bool ExceedsLimit(int metricId)
        {
            bool value = false;
            MetricDataInfo item = GetItem(metricId);

            if (item != null)
            {
                // LimitType 1 is an upper limit and LimitType 2 a lower one. Any other LimitType
                // gives false. Both comparisons are strict: with Limit 10 and LimitType 1, a Value
                // of 12 exceeds the limit but 10 does not.
                value = item.Value.HasValue && item.Date >= item.LastDate
                    && ((item.LimitType == 1 && item.Value > item.Limit) || (item.LimitType == 2 && item.Value < item.Limit));
            }

            return value;
        }
    }
}
