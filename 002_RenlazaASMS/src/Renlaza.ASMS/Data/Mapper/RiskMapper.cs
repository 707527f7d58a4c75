/*
 * Maps the risk entity to the ASMS_RISK table in the given schema, keyed by ID, with its model,
 * its status and the low and high range columns.
 */
#region

using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    ///     Clase encargada de mapear el riesgo.
    /// </summary>
    internal class RiskMapper : EntityTypeConfiguration<RiskInfo>
    {
        #region Constructores

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="schema">Esquema de base de datos</param>
        public RiskMapper(string schema)
        {
            ToTable("ASMS_RISK", schema);

            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.ModelId).HasColumnName("MODEL_ID");
            // LowRange and HighRange are separate columns, and the mapping places no constraint on
            // how they relate.
            Property(x => x.LowRange).HasColumnName("LOW_RANGE");
            Property(x => x.HighRange).HasColumnName("HIGH_RANGE");
            Property(x => x.StatusId).HasColumnName("STATUS_ID");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.IsActive).HasColumnName("ACTIVE");

            // Names and colours taken from the model and status have no columns and stay unset
            // when a risk is loaded.
            Ignore(x => x.ModelName);
            Ignore(x => x.StatusName);
            Ignore(x => x.StringStatusColor);
            Ignore(x => x.StatusColor);
        }

        #endregion
    }
}
