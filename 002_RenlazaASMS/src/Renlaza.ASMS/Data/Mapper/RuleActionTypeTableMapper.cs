/*
 * Entity Framework configuration that maps RuleActionTypeTableInfo to ASMS_RULES_TYPE_ACTIONS in
 * the schema the caller passes in.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class RuleActionTypeTableMapper : EntityTypeConfiguration<RuleActionTypeTableInfo>
    {
        public RuleActionTypeTableMapper(string schema)
        {
            this.ToTable("ASMS_RULES_TYPE_ACTIONS", schema);
            // The key is composite, so one action type can link to several item types, but each
            // pair can appear only once.
            this.HasKey(x => new { x.ActionTypeId, x.ItemType });

            this.Property(x => x.ActionTypeId).HasColumnName("ACTION_TYPE");
            this.Property(x => x.ItemType).HasColumnName("TABLE_ID");
        }
    }
}
