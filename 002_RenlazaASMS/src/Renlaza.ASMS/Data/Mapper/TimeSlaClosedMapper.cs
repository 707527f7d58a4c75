/*
 * Maps the closed SLA time entity to the QUAMELIO_SLA_TIMES_CLOSED table in the given schema,
 * keyed by the SLA and time ids.
 */
#region

using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase encargada de mapear TimeSlaCloseInfo.
    /// </summary>
    internal class TimeSlaClosedMapper: EntityTypeConfiguration<TimeSlaClosedInfo>
    {
        #region Constructores

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="schema">Esquema de base de datos</param>
        public TimeSlaClosedMapper(string schema)
        {
            ToTable("QUAMELIO_SLA_TIMES_CLOSED", schema);

            // The composite key allows one row per SLA and time pair, with SlaId first in key
            // order.
            HasKey(x => new
            {
                x.SlaId,
                x.TimeId
            });

            Property(x => x.SlaId).HasColumnName("SLA_ID");
            Property(x => x.TimeId).HasColumnName("TIME_ID");
            Property(x => x.Target).HasColumnName("TARGET");
            Property(x => x.Compliance).HasColumnName("COMPLIANCE");
            Property(x => x.Priority).HasColumnName("PRIORITY");
            // SLA and time names are stored as columns on this table next to the ids.
            Property(x => x.SlaName).HasColumnName("SLA_NAME");
            Property(x => x.TimeName).HasColumnName("TIME_NAME");

            // Priorities has no column, unlike the single Priority column, so it is not filled
            // when rows are loaded.
            Ignore(x => x.Priorities);
        }

        #endregion
    }
}
