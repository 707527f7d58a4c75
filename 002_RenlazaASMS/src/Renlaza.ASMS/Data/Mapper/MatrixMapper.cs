/*
 * Maps MatrixInfo to the QUAMELIO_MATRIX_PRIORITY table under the given schema, a lookup that
 * gives a priority id for impact and urgency ids.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class MatrixMapper : EntityTypeConfiguration<MatrixInfo>
    {
        public MatrixMapper(string schema)
        {
            ToTable("QUAMELIO_MATRIX_PRIORITY", schema);

            // PriorityId is left out of the key, so each impact, urgency, project and type
            // combination holds exactly one priority.
            HasKey(x => new { x.ImpactId, x.UrgencyId, x.ProjectId, x.Type });
            Property(x => x.UrgencyId).HasColumnName("MAPR_URGE_ID");
            Property(x => x.ImpactId).HasColumnName("MAPR_IMPA_ID");
            Property(x => x.PriorityId).HasColumnName("MAPR_PRIO_ID");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.Type).HasColumnName("TYPE_ID");
        }
    }
}
