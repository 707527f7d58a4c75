using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="MailTemplateInfo"/> (plantillas de correo) con la tabla ASMS_MAIL_TEMPLATE.
    /// </summary>
    internal class MailTemplateMapper : EntityTypeConfiguration<MailTemplateInfo>
    {
        /// <summary>
        /// Constructor del mapper de MailTemplateInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public MailTemplateMapper(string schema)
        {
            ToTable("ASMS_MAIL_TEMPLATE", schema);

            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Body).HasColumnName("BODY");
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.ModelId).HasColumnName("MODEL_ID");
            Property(x => x.IsDefault).HasColumnName("IS_DEFAULT");
            Property(x => x.IsBuiltin).HasColumnName("IS_BUILTIN");
        }
    }
}
