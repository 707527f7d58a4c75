using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="RelationTypeInfo"/> (tipos de relación) con la tabla ASMS_RELATION_TYPE.
    /// </summary>
    internal class RelationTypeMapper : EntityTypeConfiguration<RelationTypeInfo>
    {
        /// <summary>
        /// Constructor del mapper de RelationTypeInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public RelationTypeMapper(string schema)
        {
            ToTable("ASMS_RELATION_TYPE", schema);

            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.SourceName).HasColumnName("SOURCE_NAME");
            Property(x => x.TargetName).HasColumnName("TARGET_NAME");
            Property(x => x.SourceType).HasColumnName("SOURCE_TYPE_ID");
            Property(x => x.TargetType).HasColumnName("TARGET_TYPE_ID");
            Property(x => x.IsBuiltin).HasColumnName("IS_BUILTIN");
            Property(x => x.IsReverse).HasColumnName("IS_REVERSE");
            Property(x => x.Behavior).HasColumnName("BEHAVIOR_ID");
        }
    }
}
