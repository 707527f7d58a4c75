using System.Data.Common;
using System.Data.Entity;
using Renlaza.Component.Survey.Entities;

namespace Renlaza.Component.Survey.Data
{
    /// <summary>
    /// Contexto de datos del componente de encuestas, sobre la base de datos que indica la configuración.
    /// Tablas: SURVEY, SURVEY_QUESTION, SURVEY_CHOICE, SURVEY_RESPONDENT y SURVEY_ANSWER (columnas con el nombre de las propiedades).
    /// </summary>
    internal class SurveyContext : DbContext
    {
        static SurveyContext()
        {
            // EF never creates or migrates this schema. The tables must already exist.
            Database.SetInitializer<SurveyContext>(null);
        }

        /// <summary>
        /// Esquema de la base de datos
        /// </summary>
        private readonly string schema;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="SurveyContext"/>.
        /// </summary>
        /// <param name="configuration">Conexión, proveedor y esquema de la base de datos</param>
        public SurveyContext(DbConfigurationInfo configuration)
            : base(configuration.Connection ?? CreateConnection(configuration), configuration.Connection == null)
        {
            // When a Connection is supplied, the context does not own it, and disposing the
            // context leaves it open. A created connection is disposed with the context. EF6
            // builds the model once per context type, so the schema seen at the first use applies
            // to every later instance.
            this.schema = configuration.Schema;
        }

        /// <summary>
        /// Encuestas
        /// </summary>
        public DbSet<SurveyInfo> Surveys { get; set; }

        /// <summary>
        /// Preguntas
        /// </summary>
        public DbSet<QuestionInfo> Questions { get; set; }

        /// <summary>
        /// Encuestados
        /// </summary>
        public DbSet<SurveyUserInfo> Respondents { get; set; }

        /// <summary>
        /// Respuestas
        /// </summary>
        public DbSet<AnswerData> Answers { get; set; }

        /// <summary>
        /// Crea la conexión (sin abrir) con el proveedor ADO.NET de la configuración.
        /// </summary>
        private static DbConnection CreateConnection(DbConfigurationInfo configuration)
        {
            // GetFactory throws when the provider name is not registered. The connection is
            // returned unopened, and EF opens it per operation.
            DbConnection connection = DbProviderFactories.GetFactory(configuration.Provider).CreateConnection();
            connection.ConnectionString = configuration.ConnectionString;
            return connection;
        }

        /// <summary>
        /// Mapea las entidades a sus tablas.
        /// </summary>
        /// <param name="modelBuilder">Constructor del modelo</param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SurveyInfo>().ToTable("SURVEY", schema).HasKey(x => x.Id);
            // The choice's foreign key is the QuestionId column, with no property on
            // ResponseChoiceInfo. A choice cannot exist without its question.
            modelBuilder.Entity<QuestionInfo>().ToTable("SURVEY_QUESTION", schema).HasKey(x => x.Id)
                .HasMany(x => x.ResponseChoices).WithRequired().Map(x => x.MapKey("QuestionId"));
            modelBuilder.Entity<ResponseChoiceInfo>().ToTable("SURVEY_CHOICE", schema).HasKey(x => x.Id);
            // Token alone is the key, so a token is unique across all surveys.
            modelBuilder.Entity<SurveyUserInfo>().ToTable("SURVEY_RESPONDENT", schema).HasKey(x => x.Token);
            modelBuilder.Entity<AnswerData>().ToTable("SURVEY_ANSWER", schema).HasKey(x => x.Id);
        }
    }
}
