/*
 * Entity Framework configuration that maps rule action parameters to ASMS_RULES_PARAM in the
 * schema the caller passes in.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class RuleParamMapper : EntityTypeConfiguration<RuleParamInfo>
    {
        public RuleParamMapper(string schema)
        {
            this.ToTable("ASMS_RULES_PARAM", schema);
            // The key is composite, so the same ParamId can repeat across actions but appears only
            // once for each ActionId.
            this.HasKey(x => new { x.ActionId, x.ParamId });

            this.Property(x => x.ParamId).HasColumnName("PARAM_ID");
            this.Property(x => x.ActionId).HasColumnName("ACTION_ID");
            this.Property(x => x.Value).HasColumnName("PARAM_VALUE");
        }
    }
}
