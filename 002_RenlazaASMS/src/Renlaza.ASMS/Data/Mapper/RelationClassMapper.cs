using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="RelationClassInfo"/> (clases de relación entre tipos de elementos) con la tabla ASMS_RELATION_CLASS.
    /// </summary>
    internal class RelationClassMapper : EntityTypeConfiguration<RelationClassInfo>
    {
        /// <summary>
        /// Constructor del mapper de RelationClassInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public RelationClassMapper(string schema)
        {
            ToTable("ASMS_RELATION_CLASS", schema);

            HasKey(x => new { x.SourceType, x.TargetType });
            Property(x => x.SourceType).HasColumnName("SOURCE_TYPE_ID");
            Property(x => x.TargetType).HasColumnName("TARGET_TYPE_ID");

            Ignore(x => x.TargetName);
        }
    }
}
