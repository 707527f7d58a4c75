using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Renlaza.QUAMELIO.Data.Context
{
    /// <summary>
    /// Contexto de datos para el framework entity
    /// </summary>
    public class QUAMELIOContext : CMDB.Data.Context.CMDBContext
    {
        #region Propiedades 

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los filtros de correo
        /// </summary>
        public DbSet<Entities.MailFilterInfo> MailFilters { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los log bote mail administrador (umail)
        /// </summary>
        public DbSet<Entities.MailLogInfo> MailLogs { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de la configuración del mail administrator
        /// </summary>
        public DbSet<Entities.MailConfigInfo> MailConfigs { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los scripts del mail administrador
        /// </summary>
        public DbSet<Entities.MailScriptInfo> MailScripts { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los SLA abiertos
        /// </summary>
        public DbSet<Entities.SlaOpenedInfo> SlaOpeneds { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los SLA cerrados
        /// </summary>
        public DbSet<Entities.SlaClosedInfo> SlaCloseds { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los SLA todos
        /// </summary>
        public DbSet<Entities.SlaAllInfo> SlaAlls { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los SLA atendidos por grupos
        /// </summary>
        public DbSet<Entities.SlaGroupInfo> SlaGroups { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los SLA afectados por cis
        /// </summary>
        public DbSet<Entities.SlaCiInfo> SlaCis { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los SLA afectados por compañías
        /// </summary>
        public DbSet<Entities.SlaCompanyInfo> SlaCompanies { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los SLA afectados por usuarios
        /// </summary>
        public DbSet<Entities.SlaUserInfo> SlaUsers { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del datamart de sla métricas abeirtos 
        /// </summary>
        public DbSet<Entities.SlaMetricOpenedInfo> SlaMetricOpeneds { get; set; }


        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del datamart de sla métricas cierres 
        /// </summary>
        public DbSet<Entities.SlaMetricClosedInfo> SlaMetricCloseds { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del datamart de categorias abiertas 
        /// </summary>
        public DbSet<Entities.CategoryOpenedInfo> CategoriesOpened { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del datamart de categorias cerradas
        /// </summary>
        public DbSet<Entities.CategoryClosedInfo> CategoriesClosed { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del data mart de servicios abiertos
        /// </summary>
        public DbSet<Entities.ServiceOpenedInfo> ServiceOpened { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de la relacion entre los servicios y los items
        /// </summary>
        public DbSet<Entities.ServiceDWInfo> ServicesDW { get; set; }
        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de la relacion entre los servicios y los dw_lasts
        /// </summary>
        public DbSet<Entities.ServiceDWLastInfo> ServiceDWLasts { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los datamart de auto servicios  cantidades 
        /// </summary>
        public DbSet<Entities.ServiceSelfDWInfo> ServiceSelfDWs { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los datamart de auto servicios aperturas 
        /// </summary>
        public DbSet<Entities.ServiceSelfOpenedInfo> ServiceSelfOpeneds { get; set; }
        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los datamart de auto servicios cierre  
        /// </summary>
        public DbSet<Entities.ServiceSelfClosedInfo> ServiceSelfCloseds { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los datamart de auto servicios por fase aperura 
        /// </summary>
        public DbSet<Entities.ServiceStageOpenedInfo> ServiceStageOpeneds { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de los datamart de auto servicios por fase cierre 
        /// </summary>
        public DbSet<Entities.ServiceStageClosedInfo> ServiceStageCloseds { get; set; }


        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de la relación busqueda de elementos configuración
        /// </summary>
        public DbSet<Entities.ServiceBagInfo> ServiceBags { get; set; }

        /// <summary>
        /// Obtiene o establece el cálculo de un servicio
        /// </summary>
        public DbSet<Entities.ServiceAccountingInfo> ServiceAccounting { get; set; }

        /// <summary>
        /// Obtiene o establece los detalles del cálculo de un servicio
        /// </summary>
        public DbSet<Entities.ServiceAccountingDetailInfo> ServiceAccountingDetails { get; set; }


        #region Costos y métricas

        /// <summary>
        /// Obtiene o establece la métrica
        /// </summary>
        public DbSet<Entities.MetricInfo> Metrics { get; set; }

        /// <summary>
        /// Obtiene o establece el dato de una métrica
        /// </summary>
        public DbSet<Entities.MetricDataInfo> MetricsData { get; set; }

        /// <summary>
        /// Obtiene o establece un modelo de costo
        /// </summary>
        public DbSet<Entities.CostModelInfo> CostModels { get; set; }

        /// <summary>
        /// Obtiene o establece el detalle de un modelo de costos
        /// </summary>
        public DbSet<Entities.CostModelDetailInfo> CostModelDetails { get; set; }

        #endregion

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del data mart de items abiertos
        /// </summary>
        public DbSet<Entities.ItemOpened> ItemsOpened { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de la relacion entre los servicios y los items
        /// </summary>
        public DbSet<Entities.ItemDWInfo> ItemsDW { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de la relacion entre los items y los dw_lasts
        /// </summary>
        public DbSet<Entities.ItemDWLastInfo> ItemDWLasts { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de la relacion entre los items y los elementos de configuración creados por medio de importación del control
        /// </summary>
        public DbSet<Entities.ItemImportInfo> ItemImports { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del datamart de auto servicios para items
        /// </summary>
        public DbSet<Entities.ItemSelfDWInfo> ItemSelfDWS { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del datamart de la fecha de apertura de un item
        /// </summary>
        public DbSet<Entities.ItemOpenedInfo> ItemOpenedInfos { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del datamart de la fecha de cierre de un item
        /// </summary>
        public DbSet<Entities.ItemClosedInfo> ItemClosedInfos { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del datamart de la fecha de apertura y cierre de un item
        /// </summary>
        public DbSet<Entities.ItemAllInfo> ItemAllInfos { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad para la consulta de ids de items
        /// </summary>
        public DbSet<Entities.ItemIdsInfo> ItemIds { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad para la consulta de carga de items
        /// </summary>
        public DbSet<Entities.ItemLoadInfo> ItemLoads { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del cálculo de un item
        /// </summary>
        public DbSet<Entities.ItemAccountingInfo> ItemAccountingInfos { get; set; }

        /// <summary>
        /// ENTITY API.    Obtiene o establece el datamart de la fecha de apertura de item para autoservicios
        /// </summary>
        public DbSet<Entities.ItemSelfOpenedInfo> ItemOpenedSelfs { get; set; }

        /// <summary>
        ///  ENTITY API.    Obtiene o establece el datamart de la fecha de cierre de item para autoservicios
        /// </summary>
        public DbSet<Entities.ItemSelfClosedInfo> ItemClosedSelfs { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del data mart de eventos abiertos
        /// </summary>
        public DbSet<Entities.EventOpenedInfo> OpenedEvents { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del data mart de eventos
        /// </summary>
        public DbSet<Entities.EventDWInfo> EventsDW { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de la relacion entre los eventos y los dw_lasts
        /// </summary>
        public DbSet<Entities.EventDWLastInfo> EventDWLasts { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad de datos de los eventos configurados
        /// </summary>
        public DbSet<Entities.EventConfigInfo> EventConfigs { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del condiciones de cada evento configurados
        /// </summary>
        public DbSet<Entities.EventConditionInfo> EventConditions { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del data mart de fecha de apertura de eventos, en registros de items
        /// </summary>
        public DbSet<Entities.EventItemOpenedInfo> OpenedEventItems { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del data mart de fecha de cierre de eventos, en registros de items
        /// </summary>
        public DbSet<Entities.EventItemClosedInfo> ClosedEventItems { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del data mart de eventos y el tiempo llegado a su configuración
        /// </summary>
        public DbSet<Entities.EventItemDWInfo> EventItemDWS { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del data mart de eventos aperturados para soporte de autoservicios
        /// </summary>
        public DbSet<Entities.EventSelfOpenedInfo> EventSelfs { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del data mart de fecha de cierre de eventos, en autoservicios
        /// </summary>
        public DbSet<Entities.EventSelfClosedInfo> ClosedEventSelfs { get; set; }

        /// <summary>
        /// ENTITY API.   Obtiene o establece la entidad del data mart de eventos autoservicio y el tiempo llegado a su configuración
        /// </summary>
        public DbSet<Entities.EventSelfDWInfo> EventSelfDWs { get; set; }

        /// <summary>
        /// Obtiene o establece uan instancia con los campos select
        /// </summary>
        public DbSet<Entities.ViewSelectInfo> ViewSelects { get; set; }

        /// <summary>
        /// Obtiene o establece las vistas
        /// </summary>
        public DbSet<Entities.ViewInfo> Views { get; set; }

        /// <summary>
        /// Obtiene o establece el where de una vista 
        /// </summary>
        public DbSet<Entities.ViewWhereInfo> ViewWheres { get; set; }

        /// <summary>
        /// Obtiene o establece las plantillas de registro
        /// </summary>
        public DbSet<Entities.ItemTemplateInfo> ItemTemplates { get; set; }

        #endregion Propiedades

        #region Constructores 

        /// <summary>
        ///Constructor  del Contexto
        /// </summary>
        public QUAMELIOContext()
        {
        }

        /// <summary>
        /// Evita la semilla de base de datos
        /// </summary>
        static QUAMELIOContext()
        {
            // Passing null turns off database initialization for this context type. Entity
            // Framework then never creates or migrates the database and never checks it against
            // the model. Initializers are looked up by the concrete context type, so a setting
            // made for the base context does not cover this derived one; it has to be set here.
            // The static constructor runs once, before the first instance is created, so the
            // setting is in place before any query. Because nothing is checked at startup, the
            // tables must be kept in step with the mappers below by hand. A column or table that
            // does not match only fails when a query touches it.
            Database.SetInitializer<QUAMELIOContext>(null);
        }

        /// <summary>
        /// Creación de las entidades Entity Framework
        /// </summary>
        /// <param name="modelBuilder">información del model builder</param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The base model is built first so that everything it registers is still part of this
            // model. The schema value passed to every mapper below is not declared in this class,
            // so it comes from the base context. All mappers receive the same value, which keeps
            // every table added here in one schema. Entity Framework builds the model once per
            // context type and caches it. This method therefore does not run again for later
            // instances, and a change to a mapper only takes effect on a new process. Each DbSet
            // declared above has a matching mapper added here. A new DbSet without one would be
            // mapped by naming conventions alone and would not get the shared schema from a
            // mapper.
            base.OnModelCreating(modelBuilder);

            //MAIL FILTER
            modelBuilder.Configurations.Add(new Mapper.MailFilterMapper(schema));

            //MAIL LOG
            modelBuilder.Configurations.Add(new Mapper.MailLogMapper(schema));

            //MAIL CONFIG
            modelBuilder.Configurations.Add(new Mapper.MailConfigMapper(schema));

            //MAIL SCRIPT
            modelBuilder.Configurations.Add(new Mapper.MailScriptMapper(schema));

            //Sla OPENED
            modelBuilder.Configurations.Add(new Mapper.SlaOpenedMapper(schema));

            //Sla CLOSED
            modelBuilder.Configurations.Add(new Mapper.SlaClosedMapper(schema));

            //Sla ALL
            modelBuilder.Configurations.Add(new Mapper.SlaAllMapper(schema));

            //Sla GROUP
            modelBuilder.Configurations.Add(new Mapper.SlaGroupMapper(schema));

            //Sla CI
            modelBuilder.Configurations.Add(new Mapper.SlaCiMapper(schema));

            //Sla COMPANY
            modelBuilder.Configurations.Add(new Mapper.SlaCompanyMapper(schema));

            //Sla USER
            modelBuilder.Configurations.Add(new Mapper.SlaUserMapper(schema));

            //Sla METRIC OPENED
            modelBuilder.Configurations.Add(new Mapper.SlaMetricOpenedMapper(schema));

            //Sla METRIC CLOSED
            modelBuilder.Configurations.Add(new Mapper.SlaMetricClosedMapper(schema));

            //CATEGORIAS Opended
            modelBuilder.Configurations.Add(new Mapper.CategoryOpenedMapper(schema));

            //CATEGORIAS Closed
            modelBuilder.Configurations.Add(new Mapper.CategoryClosedMapper(schema));

            //SERVICE OPENED
            modelBuilder.Configurations.Add(new Mapper.ServiceOpenedMapper(schema));

            //SERVICE DW
            modelBuilder.Configurations.Add(new Mapper.ServiceDWMapper(schema));

            //SERVICE SELF OPENED
            modelBuilder.Configurations.Add(new Mapper.ServiceSelfOpenedMapper(schema));

            //SERVICE SELF CLOSED
            modelBuilder.Configurations.Add(new Mapper.ServiceSelfClosedMapper(schema));

            //SERVICES STAGE OPENED
            modelBuilder.Configurations.Add(new Mapper.ServiceStageOpenedMapper(schema));

            //SERVICES STAGE CLOSED
            modelBuilder.Configurations.Add(new Mapper.ServiceStageClosedMapper(schema));

            //SERVICE SELF DW
            modelBuilder.Configurations.Add(new Mapper.ServiceSelfDWMapper(schema));

            //SERVICE DW LAST
            modelBuilder.Configurations.Add(new Mapper.ServiceDWLastMapper(schema));

            //SERVICE BAG
            modelBuilder.Configurations.Add(new Mapper.ServiceBagMapper(schema));

            //SERVICE ACCOUNTING
            modelBuilder.Configurations.Add(new Mapper.ServiceAccountingMapper(schema));

            //DETAIL DE SERVICE ACCOUNTING
            modelBuilder.Configurations.Add(new Mapper.ServiceAccountingDetailMapper(schema));

            #region Metricas y costos

            //METRIC
            modelBuilder.Configurations.Add(new Mapper.MetricMapper(schema));

            //MATRIC DATA
            modelBuilder.Configurations.Add(new Mapper.MetricDataMapper(schema));

            //COST MODEL
            modelBuilder.Configurations.Add(new Mapper.CostModelMapper(schema));


            //COST MODEL DETAIL
            modelBuilder.Configurations.Add(new Mapper.CostModelDetailMapper(schema));


            #endregion

            //ITEMS OPENEd
            modelBuilder.Configurations.Add(new Mapper.ItemOpenedMapper(schema));

            //ITEMS DW
            modelBuilder.Configurations.Add(new Mapper.ItemDWMapper(schema));

            //ITEM SELF DW
            modelBuilder.Configurations.Add(new Mapper.ItemSelfDWMapper(schema));

            //ITEM OPENED DATE
            modelBuilder.Configurations.Add(new Mapper.ItemOpenedInfoMapper(schema));

            //ITEM CLOSED DATE
            modelBuilder.Configurations.Add(new Mapper.ItemClosedInfoMapper(schema));

            //ITEM ALL DATE
            modelBuilder.Configurations.Add(new Mapper.ItemAllInfoMapper(schema));

            //ITEMS ID
            modelBuilder.Configurations.Add(new Mapper.ItemIdsMapper(schema));

            //ITEMS LOAD
            modelBuilder.Configurations.Add(new Mapper.ItemLoadMapper(schema));

            //ITEM SELF OPENED
            modelBuilder.Configurations.Add(new Mapper.ItemSelfOpenedMapper(schema));

            //ITEM SELF CLOSED
            modelBuilder.Configurations.Add(new Mapper.ItemSelfClosedMapper(schema));

            //ITEMS ACCOUNTING
            modelBuilder.Configurations.Add(new Mapper.ItemAccountingMapper(schema));

            //ITEM DW LAST
            modelBuilder.Configurations.Add(new Mapper.ItemDWLastMapper(schema));

            //ITEM IMPORT
            modelBuilder.Configurations.Add(new Mapper.ItemImportMapper(schema));

            //EVENTS OPENED
            modelBuilder.Configurations.Add(new Mapper.EventOpenedMapper(schema));

            //EVENT DW
            modelBuilder.Configurations.Add(new Mapper.EventDWMapper(schema));

            //EVENT CONFIG
            modelBuilder.Configurations.Add(new Mapper.EventConfigMapper(schema));

            //EVENT CONDITIION
            modelBuilder.Configurations.Add(new Mapper.EventConditionMapper(schema));

            //EVENT DATE OPENED ITEM
            modelBuilder.Configurations.Add(new Mapper.EventItemOpenedMapper(schema));

            //EVENT DATE OPENED SELF
            modelBuilder.Configurations.Add(new Mapper.EventSelfOpenedMapper(schema));

            //EVENT DATE CLOSED ITEM
            modelBuilder.Configurations.Add(new Mapper.EventItemClosedMapper(schema));

            //EVENT DATE CLOSED SELF
            modelBuilder.Configurations.Add(new Mapper.EventSelfClosedMapper(schema));

            //EVENT SELF DW
            modelBuilder.Configurations.Add(new Mapper.EventSelfDWMapper(schema));

            //EVENT ITEM DW
            modelBuilder.Configurations.Add(new Mapper.EventItemDWMapper(schema));

            //EVENT DW LAST
            modelBuilder.Configurations.Add(new Mapper.EventDWLastMapper(schema));

            //VIEW SELECT
            modelBuilder.Configurations.Add(new Mapper.ViewSelectMapper(schema));

            //VIEW
            modelBuilder.Configurations.Add(new Mapper.ViewMapper(schema));

            //VIEW WHERE
            modelBuilder.Configurations.Add(new Mapper.ViewWhereMapper(schema));

            //ITEMTEMPLATE
            modelBuilder.Configurations.Add(new Mapper.ItemTemplateMapper(schema));
        }

        #endregion Constructores
    }
}
