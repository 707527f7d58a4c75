namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.Common.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// ORM mapper class for MetricInfo.<br />
    /// Mapping of object to table QUAMELIO_METRICS in data base.
    /// </summary>
    internal class MetricMapper : EntityTypeConfiguration<MetricInfo>
    {
        /// <summary>
        /// Constructor of the mapper which assigns the table name.
        /// </summary>
        /// <param name="schema">Name of the database schema.</param>
        public MetricMapper(string schema)
        {
            // LimitType and LastDate live on this table; MetricDataMapper ignores the properties
            // of the same names.
            ToTable("QUAMELIO_METRICS", schema);
            HasKey(translator => translator.Id);
            Property(translator => translator.Id).HasColumnName("METRIC_ID");
            Property(translator => translator.Name).HasColumnName("NAME");
            Property(translator => translator.Description).HasColumnName("DESCRIPTION");
            Property(translator => translator.LimitType).HasColumnName("LIMIT_TYPE");
            Property(translator => translator.ScheduleId).HasColumnName("SCHEDULE_ID");
            Property(translator => translator.LastDate).HasColumnName("LAST_DATE");
            // Schedule has no column; ScheduleId alone holds the stored reference, so loading a
            // metric never fills Schedule.
            Ignore(translator => translator.Schedule);
        }
    }
}
