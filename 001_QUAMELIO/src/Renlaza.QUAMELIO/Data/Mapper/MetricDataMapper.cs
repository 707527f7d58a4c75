namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// ORM mapper class for MetricDataInfo.<br />
    /// Mapping of object to table QUAMELIO_METRICS_DATA in data base.
    /// </summary>
    internal class MetricDataMapper : EntityTypeConfiguration<MetricDataInfo>
    {
        /// <summary>
        /// Constructor of the mapper which assigns the table name.
        /// </summary>
        /// <param name="schema">Name of the database schema.</param>
        public MetricDataMapper(string schema)
        {
            ToTable("QUAMELIO_METRICS_DATA", schema);
            // One value per metric, service and REG_DATE; a second value for the same triple is
            // the same entity, so the stored date precision limits how often values can be
            // recorded.
            HasKey(translator => new { translator.MetricId, translator.ServiceId, translator.Date });
            Property(translator => translator.MetricId).HasColumnName("METRIC_ID");
            Property(translator => translator.ServiceId).HasColumnName("SERVICE_ID");
            Property(translator => translator.Date).HasColumnName("REG_DATE");
            Property(translator => translator.Value).HasColumnName("REG_VALUE");
            // LimitType and LastDate are stored on QUAMELIO_METRICS, not here, and Limit has no
            // column, so all three stay at their default after loading.
            Ignore(translator => translator.Limit);
            Ignore(translator => translator.LimitType);
            Ignore(translator => translator.LastDate);
        }
    }
}
