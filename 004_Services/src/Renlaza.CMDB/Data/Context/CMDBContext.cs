namespace Renlaza.CMDB.Data.Context
{
    using Renlaza.CMDB.Entities;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.CMDB.Data.Mapper;
    using System.Data.Entity;

    /// <summary>
    /// Contexto para la entidad CMDB
    /// </summary>
    public class CMDBContext : BaseContext
    {
        /// <summary>
        /// Gets or sets the ci openeds.
        /// </summary>
        /// <value>The ci openeds.</value>
        public DbSet<CIOpenedInfo> CIOpeneds { get; set; }

        /// <summary>
        /// Gets or sets the ci dw.
        /// </summary>
        /// <value>The ci dw.</value>
        public DbSet<CIDWInfo> CIsDW {get; set;}

        /// <summary>
        /// Gets or sets the ci DW last.
        /// </summary>
        /// <value>The ci DW last.</value>
        public DbSet<CIDWLastInfo> CIDWLasts { get; set; }

        /// <summary>
        /// Gets or sets the ci historys.
        /// </summary>
        /// <value>The ci historys.</value>
        public DbSet<CIHistoryInfo> CIHistorys { get; set; }

        /// <summary>
        /// Gets or sets the ci self openeds.
        /// </summary>
        /// <value>The ci self openeds.</value>
        public DbSet<CISelfOpenedInfo> CISelfOpeneds { get; set; }

        /// <summary>
        /// Gets or sets the ci self closeds.
        /// </summary>
        /// <value>The ci self closeds.</value>
        public DbSet<CISelfClosedInfo> CISelfCloseds { get; set; }

        /// <summary>
        /// Gets or sets the ci self dw.
        /// </summary>
        /// <value>The ci self dw.</value>
        public DbSet<CISelfDWInfo> CISelfDWs { get; set; }

        /// <summary>
        /// Gets or sets the ci self historys.
        /// </summary>
        /// <value>The ci self historys.</value>
        public DbSet<CISelfHistoryInfo> CISelfHistorys { get; set; }

        /// <summary>
        /// Gets or sets the component openeds.
        /// </summary>
        /// <value>The component openeds.</value>
        public DbSet<ComponentOpenedInfo> ComponentOpeneds { get; set; }

        /// <summary>
        /// Gets or sets the component closeds.
        /// </summary>
        /// <value>The component closeds.</value>
        public DbSet<ComponentClosedInfo> ComponentCloseds { get; set; }

        /// <summary>
        /// Gets or sets the component historys.
        /// </summary>
        /// <value>The component historys.</value>
        public DbSet<ComponentHistoryInfo> ComponentHistorys { get; set; }

        /// <summary>
        /// Gets or sets the project ci openeds.
        /// </summary>
        /// <value>The project ci openeds.</value>
        public DbSet<ProjectCIOpenedInfo> ProjectCIOpeneds { get; set; }

        /// <summary>
        /// Gets or sets the project ci closeds.
        /// </summary>
        /// <value>The project ci closeds.</value>
        public DbSet<ProjectCIClosedInfo> ProjectCICloseds { get; set; }

        /// <summary>
        /// Gets or sets the base lines.
        /// </summary>
        /// <value>The base lines.</value>
        public DbSet<BaseLineInfo> BaseLines { get; set; }

        /// <summary>
        /// Gets or sets the base line cis.
        /// </summary>
        /// <value>The base line cis.</value>
        public DbSet<BaseLineCIInfo> BaseLineCIs { get; set; }

        /// <summary>
        /// Gets or sets the user ci historys.
        /// </summary>
        /// <value>The user ci historys.</value>
        public DbSet<UserCIHistoryInfo> UserCIHistorys { get; set; }

        /// <summary>
        /// Gets or sets the audits.
        /// </summary>
        /// <value>The audits.</value>
        public DbSet<AuditInfo> Audits { get; set; }

        /// <summary>
        /// Gets or sets the ci audits.
        /// </summary>
        /// <value>The ci audits.</value>
        public DbSet<CIAuditInfo> CIAudits { get; set; }

        /// <summary>
        /// Initializes the <see cref="CMDBContext"/> class.
        /// </summary>
        static CMDBContext()
        {
            // Passing null turns off Entity Framework's database initializer for this context, so
            // it never creates, seeds or checks the database schema, and the tables must already
            // exist. A static constructor runs once, before the first CMDBContext is created.
            Database.SetInitializer<CMDBContext>(null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CMDBContext"/> class.
        /// </summary>
        public CMDBContext()
        {
        }

        /// <summary>
        /// Overridden for the new CMDB Context with its schema.
        /// </summary>
        /// <param name="modelBuilder">The model builder.</param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The base configuration runs first, so these mappers are added on top of it. schema
            // is not declared in this class and comes from BaseContext. Every mapper below gets
            // the same value, so all these tables are resolved in one schema.
            base.OnModelCreating(modelBuilder);

            // Each DbSet declared above is paired with one mapper here. When adding a DbSet, add
            // its mapper too and pass schema, or Entity Framework maps the type by its own
            // conventions instead.
            modelBuilder.Configurations.Add(new CIOpenedMapper(schema));
            modelBuilder.Configurations.Add(new CIHistoryMapper(schema));

            // The data warehouse and self-relation sets follow the same rule: one mapper per
            // entity, all on the shared schema.
            modelBuilder.Configurations.Add(new CIDWMapper(schema));
            modelBuilder.Configurations.Add(new CIDWLastMapper(schema));
            modelBuilder.Configurations.Add(new CISelfOpenedMapper(schema));
            modelBuilder.Configurations.Add(new CISelfClosedMapper(schema));
            modelBuilder.Configurations.Add(new CISelfHistoryMapper(schema));
            modelBuilder.Configurations.Add(new CISelfDWMapper(schema));

            modelBuilder.Configurations.Add(new ComponentOpenedMapper(schema));
            modelBuilder.Configurations.Add(new ComponentClosedMapper(schema));
            modelBuilder.Configurations.Add(new ComponentHistoryMapper(schema));
            modelBuilder.Configurations.Add(new ProjectCIOpenedMapper(schema));
            modelBuilder.Configurations.Add(new ProjectCIClosedMapper(schema));
           

            //Agregamos lineas base, cis, historicos

            modelBuilder.Configurations.Add(new BaseLineMapper(schema));
            // Each mapper here configures a different entity type, so their order among themselves
            // carries no meaning. Keep one mapper per type.
            modelBuilder.Configurations.Add(new BaseLineCIMapper(schema));
            modelBuilder.Configurations.Add(new UserCIHistoryMapper(schema));

            modelBuilder.Configurations.Add(new AuditMapper(schema));
            modelBuilder.Configurations.Add(new CIAuditMapper(schema));
        }
    }
}
