/*
 * Maps the approval definition entity to ASMS_APPROVALS in the given schema, column by column.
 * Besides the name, description and status, it stores the amount and percent values, a status and
 * reason pair for each of the approved, more-information and refused outcomes, and the ids of the
 * item type, model, project, template, server and profile it refers to.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase que mapea el modelo de Aprobación en términos de Base de Datos
    /// </summary>
    internal class ApprovalMapper : EntityTypeConfiguration<ApprovalInfo>
    {
        /// <summary>
        /// Constructor que establece parámetros de mapeo de entidad Aprobación.
        /// </summary>
        /// <param name="schema">Esquema de base de datos utilizado</param>
        public ApprovalMapper(string schema)
        {
            //Table & Column Mappings
            this.ToTable("ASMS_APPROVALS", schema);
            this.HasKey(x => new { x.Id });

            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            this.Property(x => x.StatusId).HasColumnName("STATUS_ID");
            // Property and column names differ here, for example Ammount maps to BY_AMMOUNT. LINQ
            // queries use the property name and the generated SQL uses the column name.
            this.Property(x => x.Ammount).HasColumnName("BY_AMMOUNT");
            this.Property(x => x.Percent).HasColumnName("BY_PERCENT");
            this.Property(x => x.ApprovedStatusId).HasColumnName("APPROVED_STATUS_ID");
            this.Property(x => x.ApprovedReasonId).HasColumnName("APPROVED_REASON_ID");
            this.Property(x => x.MoreInfoStatusId).HasColumnName("MORE_STATUS_ID");
            this.Property(x => x.MoreInfoReasonId).HasColumnName("MORE_REASON_ID");
            this.Property(x => x.RefusedStatusId).HasColumnName("REFUSED_STATUS_ID");
            this.Property(x => x.RefusedReasonId).HasColumnName("REFUSED_REASON_ID");
            // Type is stored in ITEM_TYPE_ID, the same column name the approval data mappers use
            // for ItemType.
            this.Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            this.Property(x => x.ModelId).HasColumnName("MODEL_ID");
            this.Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            this.Property(x => x.Active).HasColumnName("IS_ACTIVE");
            this.Property(x => x.TemplateId).HasColumnName("TEMPLATE_ID");
            this.Property(x => x.ServerId).HasColumnName("SERVER_ID");
            this.Property(x => x.ProfileId).HasColumnName("PROFILE_ID");
            // SpecialistBossApprove reads and writes RESPONSIBLE_BOSS_APPROVE, so a rename on
            // either side means changing this line.
            this.Property(x => x.SpecialistBossApprove).HasColumnName("RESPONSIBLE_BOSS_APPROVE");
            this.Property(x => x.CustomerBossApprove).HasColumnName("CUSTOMER_BOSS_APPROVE");

            // These properties have no column and are left unset when rows are loaded. IsActive is
            // excluded, while Active is mapped to IS_ACTIVE.
            this.Ignore(x => x.StatusName);
            this.Ignore(x => x.StringStatusColor);
            this.Ignore(x => x.IsActive);
        }
    }
}
