using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="RuleActionTypeInfo"/> (tipos de acciones de las reglas) con la tabla ASMS_RULES_ACTION_TYPE.
    /// </summary>
    internal class RuleActionTypeMapper : EntityTypeConfiguration<RuleActionTypeInfo>
    {
        /// <summary>
        /// Constructor del mapper de RuleActionTypeInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public RuleActionTypeMapper(string schema)
        {
            ToTable("ASMS_RULES_ACTION_TYPE", schema);

            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID").HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.ControlName).HasColumnName("CONTROL_NAME");
            Property(x => x.Class).HasColumnName("CLASS_ID");
        }
    }
}
