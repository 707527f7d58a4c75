/*
 * Maps SLA metric limits onto QUAMELIO_SLA_METRICS in the given schema, keyed by SLA and metric
 * together, so each metric has at most one limit per SLA.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    internal class SlaMetricOpenedMapper : EntityTypeConfiguration<SlaMetricOpenedInfo>
    {
        public SlaMetricOpenedMapper(string schema)
        {
            ToTable("QUAMELIO_SLA_METRICS", schema);
            HasKey(x => new { x.SlaId, x.MetricId });

            Property(x => x.SlaId).HasColumnName("SLA_ID");
            Property(x => x.MetricId).HasColumnName("METRIC_ID");
            Property(x => x.Limit).HasColumnName("LIMIT");

            // Ignored properties are neither read from nor written to this table by EF.
            Ignore(x => x.SlaName);
            Ignore(x => x.MetricName);
            Ignore(x => x.LimitType);
            Ignore(x => x.LastDate);
        }
    }
}
