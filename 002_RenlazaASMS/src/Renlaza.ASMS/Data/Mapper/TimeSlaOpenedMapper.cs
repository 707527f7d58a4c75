/*
 * Maps the SLA time entity onto QUAMELIO_SLA_TIMES in the schema given to the constructor. There
 * is one row per SLA and time pair, holding target, compliance and priority.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Data QUAMELIO_SLA_TIME
    /// </summary>
    internal class TimeSlaOpenedMapper : EntityTypeConfiguration<TimeSlaOpenedInfo>
    {
        /// <summary>
        /// Build an instance of <see cref="TimeSlaOpenedMapper"/>
        /// </summary>
        /// <param name="schema">Database schema</param>
        public TimeSlaOpenedMapper(string schema)
        {
            #region Mapper

            this.ToTable("QUAMELIO_SLA_TIMES", schema);

            // Key
            HasKey(x => new { x.SlaId, x.TimeId });

            // Columns
            this.Property(x => x.SlaId).HasColumnName("SLA_ID");
            this.Property(x => x.TimeId).HasColumnName("TIME_ID");
            this.Property(x => x.Target).HasColumnName("TARGET");
            this.Property(x => x.Compliance).HasColumnName("COMPLIANCE");
            this.Property(x => x.Priority).HasColumnName("PRIORITY");

            // Priorities, SlaName and TimeName are not columns of this table, so Entity Framework
            // leaves them out of every query and write; Priority is the only priority value
            // stored.
            this.Ignore(x => x.Priorities);
            this.Ignore(x => x.SlaName);
            this.Ignore(x => x.TimeName);

            #endregion
        }
    }
}
