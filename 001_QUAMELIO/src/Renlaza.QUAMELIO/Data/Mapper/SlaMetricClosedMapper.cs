/*
 * Maps closed SLA metrics to QUAMELIO_SLA_METRICS_CLOSED in the caller's schema, keeping the limit
 * plus the SLA and metric names alongside their ids.
 */
namespace Renlaza.QUAMELIO.Data.Mapper
{
    using System.Data.Entity.ModelConfiguration;

    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Representa mapeo de una metrica de acuerdo cerrado.
    /// </summary>
    internal class SlaMetricClosedMapper : EntityTypeConfiguration<SlaMetricClosedInfo>
    {
        /// <summary>
        /// Inicializa pla clase <see cref="SlaMetricClosedMapper"/>
        /// </summary>
        /// <param name="schema">Esquema</param>
        public SlaMetricClosedMapper(string schema)
        {
            this.ToTable("QUAMELIO_SLA_METRICS_CLOSED", schema);
            // The key pairs SlaId with MetricId, so Entity Framework treats each metric as
            // appearing at most once per SLA.
            this.HasKey(x => new { x.SlaId, x.MetricId });

            this.Property(x => x.SlaId).HasColumnName("SLA_ID");
            this.Property(x => x.MetricId).HasColumnName("METRIC_ID");
            this.Property(x => x.Limit).HasColumnName("LIMIT");
            this.Property(x => x.SlaName).HasColumnName("SLA_NAME");
            this.Property(x => x.MetricName).HasColumnName("METRIC_NAME");

            // LimitType and LastDate have no column here and are not filled by queries.
            this.Ignore(x => x.LimitType);
            this.Ignore(x => x.LastDate);
        }
    }
}
