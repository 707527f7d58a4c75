/*
 * Entity Framework configuration that maps rules to ASMS_RULES in the schema the caller passes in.
 * It covers activation, project, model, ordering and assembly columns. Every property listed is
 * mapped explicitly, and none is ignored.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Encapsula la entidad de mapping de las reglas de ASMS
    /// </summary>
    internal class RuleMapper : EntityTypeConfiguration<RuleInfo>
    {
        public RuleMapper(string schema)
        {
            this.ToTable("ASMS_RULES", schema);

            this.HasKey(x => x.Id);
            // The key column is RULE_ID. RuleConditionMapper stores a condition's ParentId under
            // the same name.
            this.Property(x => x.Id).HasColumnName("RULE_ID");
            this.Property(x => x.Active).HasColumnName("ACTIVA");
            this.Property(x => x.Condition).HasColumnName("CONDICIONES");
            this.Property(x => x.ProjectId).HasColumnName("FL_INT_PROJECT_ID");
            this.Property(x => x.Modified).HasColumnName("FL_DAT_MODIFIED");
            this.Property(x => x.Inserted).HasColumnName("FL_DAT_INSERTED");
            // RegType is stored in TABLE_ID, the same column name that conditions use for TableId
            // and action types use for ItemType.
            this.Property(x => x.RegType).HasColumnName("TABLE_ID");
            this.Property(x => x.Label).HasColumnName("LABEL");
            this.Property(x => x.Text).HasColumnName("TEXT");
            this.Property(x => x.ModelId).HasColumnName("MODEL_ID");
            this.Property(x => x.CommonId).HasColumnName("COMMON_ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            this.Property(x => x.Type).HasColumnName("RULE_TYPE");
            this.Property(x => x.Assembly).HasColumnName("RULE_ASSEMBLY");
            this.Property(x => x.Order).HasColumnName("RULE_ORDER");
        }
    }
}
