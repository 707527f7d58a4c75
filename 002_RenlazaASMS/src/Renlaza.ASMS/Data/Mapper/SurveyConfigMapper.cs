using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Encapsula el mapeo de los registros de encuestas de ASMS
    /// </summary>
    internal class SurveyConfigMapper : EntityTypeConfiguration<SurveyConfigInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clases <see cref="SurveyConfigMapper"/>
        /// </summary>
        public SurveyConfigMapper(string schema)
        {
            this.ToTable("ASMS_SURVEY", schema);

            // A key with one member in an anonymous type is the same as keying on Id alone.
            this.HasKey(x => new { x.Id });
            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            this.Property(x => x.ModelId).HasColumnName("MODEL_ID");
            this.Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            this.Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            // Property and column names differ here: StartStatusId reads SOLVED_STATUS_ID and
            // EndStatusId reads CANCELED_STATUS_ID.
            this.Property(x => x.StartStatusId).HasColumnName("SOLVED_STATUS_ID");
            this.Property(x => x.EndStatusId).HasColumnName("CANCELED_STATUS_ID");
            this.Property(x => x.SurveyId).HasColumnName("SURVEY_ID");
            this.Property(x => x.ScheduleId).HasColumnName("SCHEDULE_ID");
            this.Property(x => x.TemplateId).HasColumnName("TEMPLATE_ID");
            this.Property(x => x.ServerId).HasColumnName("SERVER_ID");
            this.Property(x => x.IsActive).HasColumnName("IS_ACTIVE");

            // Se ignoran las siguietnes propiedades, ya que no existen en la base de datos pero son
            // útiles para asistir la forma de guardar
            this.Ignore(x => x.Title);
            // Title, ModifiedBy and Schedule come back at their defaults after a load; only
            // ScheduleId is saved.
            this.Ignore(x => x.ModifiedBy);
            this.Ignore(x => x.Schedule);
        }
    }
}
