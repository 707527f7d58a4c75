/*
 * Maps the link between an approval process and a group to ASMS_APPROVALS_GROUP.
 */
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase que contiene la configuración en Entity Framework para ApprovalGroup
    /// </summary>
    internal class ApprovalGroupMapper : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Renlaza.ASMS.Entities.ApprovalGroupInfo>
    {
        public ApprovalGroupMapper(string schema)
        {
            this.ToTable("ASMS_APPROVALS_GROUP", schema);
            // With this composite key, a group can appear at most once per approval but can belong
            // to many approvals.
            this.HasKey(x => new { x.ApprovalId, x.GroupId });

            this.Property(x => x.ApprovalId).HasColumnName("PROCESS_ID");
            this.Property(x => x.GroupId).HasColumnName("GROUP_ID");
        }
    }
}
