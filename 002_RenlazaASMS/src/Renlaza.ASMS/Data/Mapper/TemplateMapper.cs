using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="TemplateInfo"/> (plantillas) con la tabla ASMS_TEMPLATE.
    /// </summary>
    internal class TemplateMapper : EntityTypeConfiguration<TemplateInfo>
    {
        /// <summary>
        /// Constructor del mapper de TemplateInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public TemplateMapper(string schema)
        {
            ToTable("ASMS_TEMPLATE", schema);

            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.Text).HasColumnName("TEXT");
        }
    }
}
