using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="RuleActionInfo"/> (acciones de las reglas) con la tabla ASMS_RULES_ACTIONS.
    /// </summary>
    internal class RuleActionMapper : EntityTypeConfiguration<RuleActionInfo>
    {
        /// <summary>
        /// Constructor del mapper de RuleActionInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public RuleActionMapper(string schema)
        {
            ToTable("ASMS_RULES_ACTIONS", schema);

            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.RuleId).HasColumnName("RULE_ID");
            Property(x => x.TypeId).HasColumnName("ACTION_TYPE");
            Property(x => x.Order).HasColumnName("ACTION_ORDER");

            Ignore(x => x.Name);
            Ignore(x => x.Params);
        }
    }
}
