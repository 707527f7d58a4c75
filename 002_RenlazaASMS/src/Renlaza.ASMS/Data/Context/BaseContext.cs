using Renlaza.ASMS.Entities;
using Renlaza.Common;
using Renlaza.Common.Data.Access;
using System.Data.Entity;

namespace Renlaza.ASMS.Data.Context
{
    /// <summary>
    ///     Contexto de base de datos.
    /// </summary>
    public class BaseContext : DbContext
    {
        /// <summary>
        ///     Esquema de la base de datos.
        /// </summary>
        protected string schema;

        /// <summary>
        ///     Inicializa el contexto de base de datos.
        /// </summary>
        static BaseContext()
        {
            // A null initializer stops Entity Framework from creating, migrating or checking the
            // database for this context, so the tables must already exist and match the mappings.
            // Initializers are registered per context type, and this static constructor runs once
            // before the first BaseContext is used. A derived context type is not covered by this
            // call.
            Database.SetInitializer<BaseContext>(null);
        }

        /// <summary>
        ///     Constructor de la clase <see cref="BaseContext"/>.
        /// </summary>
        public BaseContext()
            : base(DataFactory.GetProvider().CreateConnection(), true)
        {
            //Instancia el esquema de datos del contexto actual.
            schema = DataFactory.GetProvider().Schema;
        }

        #region Tables

        /// <summary>
        ///		Proyectos.
        /// </summary>
        public DbSet<ProjectInfo> Projects { get; set; }

        /// <summary>
        ///		Modelos de flujos.
        /// </summary>
        public DbSet<ModelInfo> Models { get; set; }

        /// <summary>
        ///		Estados de los modelos.
        /// </summary>
        public DbSet<StatusInfo> Status { get; set; }

        /// <summary>
        ///		Transiciones de los modelos.
        /// </summary>
        public DbSet<StatusTransitionInfo> Transitions { get; set; }

        /// <summary>
        ///		Motivos de los modelos.
        /// </summary>
        public DbSet<StatusReasonInfo> Reasons { get; set; }

        /// <summary>
        ///     Usuarios.
        /// </summary>
        public DbSet<UserInfo> Users { get; set; }

        /// <summary>
        ///     Usuarios de los proyectos.
        /// </summary>
        public DbSet<ProjectUserInfo> ProjectUsers { get; set; }

        /// <summary>
        ///     Autenticación de usuarios.
        /// </summary>
        public DbSet<UserAuthenticationInfo> UserAuthentications { get; set; }

        /// <summary>
        ///     Tipos de categorias.
        /// </summary>
        public DbSet<CategoryTypeInfo> CategoryTypes { get; set; }

        /// <summary>
        ///     Tipos de SLAs.
        /// </summary>
        public DbSet<ServiceTypeInfo> ServiceTypes { get; set; }

        /// <summary>
        ///     Campos de las categorías.
        /// </summary>
        public DbSet<CategoryFieldInfo> CategoryFields { get; set; }

        /// <summary>
        ///     Tiempos de las categorías.
        /// </summary>
        public DbSet<CategoryTimeInfo> CategoryTimes { get; set; }

        /// <summary>
        ///     Perfiles.
        /// </summary>
        public DbSet<RoleInfo> Roles { get; set; }

        /// <summary>
        ///     Accesos de los perfiles.
        /// </summary>
        public DbSet<RoleAccessInfo> RoleAccess { get; set; }

        /// <summary>
        ///     Permisos.
        /// </summary>
        public DbSet<PermissionInfo> Permissions { get; set; }

        /// <summary>
        ///     Permisos de los perfiles.
        /// </summary>
        public DbSet<RolePermissionInfo> RolePermissions { get; set; }

        /// <summary>
        ///     Campos.
        /// </summary>
        public DbSet<FieldInfo> Fields { get; set; }

        /// <summary>
        ///     Estados de los campos.
        /// </summary>
        public DbSet<FieldStatusInfo> FieldStatus { get; set; }

        /// <summary>
        ///     Valores de los campos.
        /// </summary>
        public DbSet<FieldValueInfo> FieldValues { get; set; }

        /// <summary>
        ///     Campos - Atributos integrados.
        /// </summary>
        public DbSet<FieldBuiltinInfo> FieldBuiltins { get; set; }

        /// <summary>
        ///     Campos - Atributos abiertos: tabla regular.
        /// </summary>
        public DbSet<FieldOpenedDataInfo> FieldOpenedData { get; set; }

        /// <summary>
        ///     Campos - Atributos cerrados: tabla regular.
        /// </summary>
        public DbSet<FieldClosedDataInfo> FieldClosedData { get; set; }

        /// <summary>
        ///     Campos - Atributos cerrados: tabla de datawarehouse.
        /// </summary>
        public DbSet<FieldDWDataInfo> FieldDWData { get; set; }

        /// <summary>
        ///     Campos - Atributos cerrados: visiones all.
        /// </summary>
        public DbSet<FieldAllDataInfo> FieldAllData { get; set; }

        /// <summary>
        ///     Campos - Atributos cerrados: tablas de histórico.
        /// </summary>
        public DbSet<FieldHistoryDataInfo> FieldHistoryData { get; set; }

        /// <summary>
        ///     Interfaces.
        /// </summary>
        public DbSet<InterfaceInfo> Interfaces { get; set; }

        /// <summary>
        ///     Interfaz de datos - Estados de los campos.
        /// </summary>
        public DbSet<InterfaceStatusInfo> InterfaceStatus { get; set; }

        /// <summary>
        ///     Interfaz de datos - Tipos de datos.
        /// </summary>
        public DbSet<InterfaceTypeInfo> InterfaceTypes { get; set; }

        /// <summary>
        ///     Interfaz de datos - Opciones integradas.
        /// </summary>
        public DbSet<InterfaceBuiltinInfo> InterfaceBuiltins { get; set; }

        /// <summary>
        ///     Interfaz de datos - Operadores.
        /// </summary>
        public DbSet<InterfaceOperatorInfo> InterfaceOperators { get; set; }

        /// <summary>
        ///     Interfaz de datos - Constantes.
        /// </summary>
        public DbSet<InterfaceConstantInfo> InterfaceConstants { get; set; }

        /// <summary>
        ///     Interfaz de datos - Operadores por tipos.
        /// </summary>
        public DbSet<InterfaceTypeOperatorInfo> InterfaceTypeOperators { get; set; }

        /// <summary>
        ///     Interfaz de datos - Constantes por tipos.
        /// </summary>
        public DbSet<InterfaceTypeConstantInfo> InterfaceTypeConstants { get; set; }

        /// <summary>
        ///     Interfaz de datos - Funciones por tipos.
        /// </summary>
        public DbSet<InterfaceFunctionInfo> InterfaceFunctions { get; set; }

        /// <summary>
        ///     Carpetas de los flujos.
        /// </summary>
        public DbSet<FolderInfo> Folders { get; set; }

        /// <summary>
        ///     Tipos de carpetas de los flujos.
        /// </summary>
        public DbSet<FolderTypeInfo> FolderTypes { get; set; }

        /// <summary>
        ///     Itemes abiertos de las carpetas.
        /// </summary>
        public DbSet<FolderItemOpenedInfo> FolderItemOpeneds { get; set; }

        /// <summary>
        ///     Itemes cerrados de las carpetas.
        /// </summary>
        public DbSet<FolderItemClosedInfo> FolderItemCloseds { get; set; }

        /// <summary>
        ///     Empresas de los flujos.
        /// </summary>
        public DbSet<CompanyInfo> Companies { get; set; }

        /// <summary>
        ///     Empresas de los proyectos.
        /// </summary>
        public DbSet<ProjectCompanyInfo> ProjectCompanies { get; set; }

        /// <summary>
        ///     Usuarios pertenecientes a las empresas.
        /// </summary>
        public DbSet<UserCompanyInfo> UserCompanies { get; set; }

        /// <summary>
        ///     Activos abiertos de los usuarios.
        /// </summary>
        public DbSet<UserCIOpenedInfo> UserCIOpeneds { get; set; }

        /// <summary>
        ///     Activos cerrados de los usuarios.
        /// </summary>
        public DbSet<UserCIClosedInfo> UserCICloseds { get; set; }

        /// <summary>
        ///     Grupos de trabajo.
        /// </summary>
        public DbSet<GroupInfo> Groups { get; set; }

        /// <summary>
        ///     Usuarios de los grupos de trabajo.
        /// </summary>
        public DbSet<UserGroupInfo> UserGroups { get; set; }

        /// <summary>
        ///     Grupos de trabajo de los proyectos.
        /// </summary>
        public DbSet<ProjectGroupInfo> ProjectGroups { get; set; }

        /// <summary>
        ///     Grupos de trabajo SLA abiertos de los servicios.
        /// </summary>
        public DbSet<ServiceGroupOpenedInfo> ServiceGroupOpeneds { get; set; }

        /// <summary>
        ///     Grupos de trabajo SLA cerrados de los servicios.
        /// </summary>
        public DbSet<ServiceGroupClosedInfo> ServiceGroupCloseds { get; set; }

        /// <summary>
        ///     Aprobaciones de los flujos.
        /// </summary>
        public DbSet<ApprovalInfo> Approvals { get; set; }

        /// <summary>
        ///     Aprobaciones abiertas de los trámites.
        /// </summary>
        public DbSet<ApprovalOpenedDetailInfo> ApprovalOpenedDetails { get; set; }

        /// <summary>
        ///     Aprobaciones cerradas de los trámites.
        /// </summary>
        public DbSet<ApprovalClosedDetailInfo> ApprovalClosedDetails { get; set; }

        /// <summary>
        ///     Aprobaciones abiertas de los trámites.
        /// </summary>
        public DbSet<ApprovalOpenedDataInfo> ApprovalOpenedDatas { get; set; }

        /// <summary>
        ///     Aprobaciones cerradas de los trámites.
        /// </summary>
        public DbSet<ApprovalClosedDataInfo> ApprovalClosedDatas { get; set; }

        /// <summary>
        ///     Aprobaciones de los grupos de trabajo.
        /// </summary>
        public DbSet<ApprovalGroupInfo> ApprovalGroups { get; set; }

        /// <summary>
        ///     Contratos principales.
        /// </summary>
        public DbSet<ContractInfo> Contracts { get; set; }

        /// <summary>
        ///     Contratos principales de los proyectos.
        /// </summary>
        public DbSet<ContractProjectInfo> ContractProjects { get; set; }

        /// <summary>
        ///     Contratos principales de los servicios.
        /// </summary>
        public DbSet<ContractServiceOpenedInfo> ContractServiceOpeneds { get; set; }

        /// <summary>
        ///     Contratos principales de los servicios.
        /// </summary>
        public DbSet<ContractServiceClosedInfo> ContractServiceCloseds { get; set; }

        /// <summary>
        ///     Contratos principales de los activos abiertos.
        /// </summary>
        public DbSet<ContractCIOpenedInfo> ContractCIOpeneds { get; set; }

        /// <summary>
        ///     Contratos principales de los activos cerrados.
        /// </summary>
        public DbSet<ContractCIClosedInfo> ContractCICloseds { get; set; }

        /// <summary>
        ///     Tabla de paso de servicios abiertos y activos abiertos para la relación de contratos.
        /// </summary>
        public DbSet<ServiceCIOpenedInfo> ServiceCIOpeneds { get; set; }

        /// <summary>
        ///     Tabla de paso de servicios cerrados y activos cerrados para la relación de contratos.
        /// </summary>
        public DbSet<ServiceCIClosedInfo> ServiceCICloseds { get; set; }

        /// <summary>
        ///     Definiciones SLA abiertos de los contratos.
        /// </summary>
        public DbSet<ContractSlaOpenedInfo> ContractSlaOpeneds { get; set; }

        /// <summary>
        ///     Definiciones SLA cerrados de los contratos.
        /// </summary>
        public DbSet<ContractSlaClosedInfo> ContractSlaCloseds { get; set; }

        /// <summary>
        ///     Contratos auto contenidos.
        /// </summary>
        public DbSet<ContractSelfInfo> ContractSelfs { get; set; }

        /// <summary>
        ///     Centros de Costo.
        /// </summary>
        public DbSet<CostCenterInfo> CostCenters { get; set; }

        /// <summary>
        ///     Centros de Costo por Proyecto.
        /// </summary>
        public DbSet<CostCenterProjectInfo> CostCenterProjects { get; set; }

        /// <summary>
        ///     Centros de Costo Items.
        /// </summary>
        public DbSet<CostCenterItemInfo> CostCenterItems { get; set; }

        /// <summary>
        ///     Costos.
        /// </summary>
        public DbSet<CostInfo> Costs { get; set; }

        /// <summary>
        ///     Calendarios.
        /// </summary>
        public DbSet<CalendarInfo> Calendars { get; set; }

        /// <summary>
        ///     Detalle de las horas de los calendarios.
        /// </summary>
        public DbSet<CalendarHourInfo> CalendarHours { get; set; }

        /// <summary>
        ///     Detalle de los días festivos de los calendarios.
        /// </summary>
        public DbSet<CalendarDayInfo> CalendarDays { get; set; }

        /// <summary>
        ///     Articulos abiertos de los activos.
        /// </summary>
        public DbSet<ArticleCIOpenedInfo> ArticleCIOpeneds { get; set; }

        /// <summary>
        ///     Articulos cerrados de los activos.
        /// </summary>
        public DbSet<ArticleCIClosedInfo> ArticleCICloseds { get; set; }

        /// <summary>
        ///     Articulos abiertos de los items.
        /// </summary>
        public DbSet<ArticleItemOpenedInfo> ArticleItemOpeneds { get; set; }

        /// <summary>
        ///     Articulos cerrados de los items.
        /// </summary>
        public DbSet<ArticleItemClosedInfo> ArticleItemCloseds { get; set; }

        /// <summary>
        ///     Articulos de datawarehouse de los activos.
        /// </summary>
        public DbSet<ArticleCIDWInfo> ArticleCIDWs { get; set; }

        /// <summary>
        ///     Articulos de datawarehouse de los items.
        /// </summary>
        public DbSet<ArticleItemDWInfo> ArticleItemDWs { get; set; }

        /// <summary>
        ///     Items abiertos de los activos.
        /// </summary>
        public DbSet<CIItemOpenedInfo> CIItemOpeneds { get; set; }

        /// <summary>
        ///     Items cerrados de los activos.
        /// </summary>
        public DbSet<CIItemClosedInfo> CIItemCloseds { get; set; }

        /// <summary>
        ///     Items de datawarehouse de los activos.
        /// </summary>
        public DbSet<CIItemDWInfo> CIItemDWs { get; set; }

        /// <summary>
        ///     Tiempos SLA abiertos de las solicitudes.
        /// </summary>
        public DbSet<TimeSlaOpenedInfo> TimeSlaOpeneds { get; set; }

        /// <summary>
        ///     Tiempos SLA cerrados de las solicitudes.
        /// </summary>
        public DbSet<TimeSlaClosedInfo> TimeSlaCloseds { get; set; }

        /// <summary>
        ///     Solicitudes.
        /// </summary>
        public DbSet<TimeInfo> Times { get; set; }

        /// <summary>
        ///     Estados de las solicitudes.
        /// </summary>
        public DbSet<TimeStatusInfo> TimeStatus { get; set; }

        /// <summary>
        ///     Solicitudes - Atributos integrados.
        /// </summary>
        public DbSet<TimeBuiltinInfo> TimeBuiltins { get; set; }

        /// <summary>
        ///     Solicitudes - Datos abiertos.
        /// </summary>
        public DbSet<TimeOpenedDataInfo> TimeOpenedDatas { get; set; }

        /// <summary>
        ///     Solicitudes - Datos cerrados.
        /// </summary>
        public DbSet<TimeClosedDataInfo> TimeClosedDatas { get; set; }

        /// <summary>
        ///     Solicitudes - Datos all.
        /// </summary>
        public DbSet<TimeAllDataInfo> TimeAllDatas { get; set; }

        /// <summary>
        ///     Predecesoras de las tareas.
        /// </summary>
        public DbSet<TaskPredecessorInfo> TaskPredecessors { get; set; }

        /// <summary>
        ///     Estado de las tareas.
        /// </summary>
        public DbSet<TaskStatusInfo> TaskStatus { get; set; }

        /// <summary>
        ///     Tareas.
        /// </summary>
        public DbSet<TaskInfo> Tasks { get; set; }

        /// <summary>
        ///     Datos temporales de SLA.
        /// </summary>
        public DbSet<SlaTempInfo> SlaTemps { get; set; }

        /// <summary>
        ///     Notas abiertas de las solicitudes.
        /// </summary>
        public DbSet<HistoryOpenedInfo> HistoryOpenedNotes { get; set; }

        /// <summary>
        ///     Notas cerradas de las solicitudes.
        /// </summary>
        public DbSet<HistoryClosedInfo> HistoryClosedNotes { get; set; }

        /// <summary>
        ///     Tipos de las relaciones de las solicitudes.
        /// </summary>
        public DbSet<RelationTypeInfo> RelationTypes { get; set; }

        /// <summary>
        ///     Clases de los activos de las solicitudes.
        /// </summary>
        public DbSet<RelationClassInfo> RelationClasses { get; set; }

        /// <summary>
        ///     Eventos abiertos de los activos.
        /// </summary>
        public DbSet<EventCIOpenedInfo> EventCis { get; set; }

        /// <summary>
        ///     Eventos cerrados de los activos.
        /// </summary>
        public DbSet<EventCIClosedInfo> ClosedEventCis { get; set; }

        /// <summary>
        ///     Eventos de datawarehouse de los activos.
        /// </summary>
        public DbSet<EventCIDWInfo> EventCIDWs { get; set; }

        /// <summary>
        ///     Reglas.
        /// </summary>
        public DbSet<RuleInfo> Rules { get; set; }

        /// <summary>
        ///     Condiciones de las reglas.
        /// </summary>
        public DbSet<RuleConditionInfo> RuleConditions { get; set; }

        /// <summary>
        ///     Acciones de las reglas.
        /// </summary>
        public DbSet<RuleActionInfo> RuleActions { get; set; }

        /// <summary>
        ///     Tipos de acciones de las reglas.
        /// </summary>
        public DbSet<RuleActionTypeInfo> RuleActionTypes { get; set; }

        /// <summary>
        ///     Tipos de acciones de las reglas y sus tablas.
        /// </summary>
        public DbSet<RuleActionTypeTableInfo> RuleActionTypeTables { get; set; }

        /// <summary>
        ///     Parámetros de las acciones de las reglas.
        /// </summary>
        public DbSet<RuleParamInfo> RuleParams { get; set; }

        /// <summary>
        ///     Enrutamientos.
        /// </summary>
        public DbSet<RoutingInfo> Routings { get; set; }

        /// <summary>
        ///     Configuraciones de los enrutamientos.
        /// </summary>
        public DbSet<RoutingConfigInfo> RoutingConfigs { get; set; }

        /// <summary>
        ///     Enrutamientos manuales.
        /// </summary>
        public DbSet<RoutingManualInfo> RoutingManuals { get; set; }

        /// <summary>
        ///     Información de la última ejecución de los enrutamientos.
        /// </summary>
        public DbSet<RoutingExecInfo> RoutingExecs { get; set; }

        /// <summary>
        ///     Matrices de escalamiento de los flujos.
        /// </summary>
        public DbSet<MatrixInfo> Matrixes { get; set; }

        /// <summary>
        ///     Encuestas de los flujos.
        /// </summary>
        public DbSet<SurveyConfigInfo> SurveyConfigs { get; set; }

        /// <summary>
        ///     Encuestas de los trámites.
        /// </summary>
        public DbSet<SurveyDataInfo> SurveyDatas { get; set; }

        /// <summary>
        ///     Concurrencias de las solicitudes.
        /// </summary>
        public DbSet<ConcurrencyInfo> Concurrencys { get; set; }

        /// <summary>
        ///     Propiedades del catálogo.
        /// </summary>
        public DbSet<Common.Entities.CatalogValuesInfo> CatalogValues { get; set; }

        /// <summary>
        ///     Catálogos.
        /// </summary>
        public DbSet<Common.Entities.CatalogCategoryInfo> Catalogs { get; set; }

        /// <summary>
        ///     Alarmas generadas por las reglas.
        /// </summary>
        public DbSet<Common.Entities.AlertInfo> Alerts { get; set; }

        /// <summary>
        ///     Tableros del gestor de contenidos.
        /// </summary>
        public DbSet<Common.Entities.DashBoardInfo> DashBoards { get; set; }

        /// <summary>
        ///     Reportes del gestor de contenidos.
        /// </summary>
        public DbSet<Common.Entities.ReportInfo> Reports { get; set; }

        /// <summary>
        ///     Programaciones de tareas.
        /// </summary>
        public DbSet<Common.Entities.ScheduleInfo> Schedules { get; set; }

        /// <summary>
        ///     Parametros de las aplicaciones de la suite.
        /// </summary>
        public DbSet<Common.Entities.AppSettingInfo> AppSettings { get; set; }

        /// <summary>
        ///     Proveedores de autenticacion.
        /// </summary>
        public DbSet<Common.Entities.AuthProviderInfo> AuthProviders { get; set; }

        /// <summary>
        ///     Configuraciones de importacion LDAP.
        /// </summary>
        public DbSet<Common.Entities.LdapConfigurationInfo> LdapConfigurations { get; set; }

        /// <summary>
        ///     Auditoria de acciones de los usuarios.
        /// </summary>
        public DbSet<Common.Entities.UserAuditInfo> UserAudits { get; set; }

        /// <summary>
        /// Configuracion general.
        /// </summary>
        public DbSet<SettingInfo> Settings { get; set; }

        /// <summary>
        /// Definiciones de procesos.
        /// </summary>
        public DbSet<ProcessInfo> Processes { get; set; }

        /// <summary>
        /// Procesos de proyecto.
        /// </summary>
        public DbSet<ProcessProjectInfo> ProcessProjects { get; set; }

        /// <summary>
        /// Procesos de servicio.
        /// </summary>
        public DbSet<ProcessInstanceInfo> ProcessInstances { get; set; }

        /// <summary>
        /// solicitudes.
        /// </summary>
        public DbSet<ServiceProcessOpenedInfo> ServiceProcessOpeneds { get; set; }

        /// <summary>
        /// solicitudes cerradas.
        /// </summary>
        public DbSet<ServiceProcessClosedInfo> ServiceProcessCloseds { get; set; }

        /// <summary>
        /// Riesgos.
        /// </summary>
        public DbSet<RiskInfo> Risks { get; set; }

        /// <summary>
        /// Respuestas de los riesgos.
        /// </summary>
        public DbSet<RiskAnswerInfo> RiskAnswers { get; set; }

        /// <summary>
        /// Preguntas de los riesgos.
        /// </summary>
        public DbSet<RiskQuestionInfo> RiskQuestions { get; set; }

        /// <summary>
        /// Integraciones
        /// </summary>
        public DbSet<IntegrationInfo> Integrations { get; set; }

        /// <summary>
        /// Servicios web de las integraciones
        /// </summary>
        public DbSet<WebServiceInfo> WebServices { get; set; }

        /// <summary>
        /// Plantillas de respuestas rapidas
        /// </summary>
        public DbSet<TemplateInfo> Templates { get; set; }


        /// <summary>
        /// Perfiles
        /// </summary>
        public DbSet<ProfileInfo> Profiles { get; set; }

        /// <summary>
        /// Modelos de perfiles
        /// </summary>
        public DbSet<ModelProfileInfo> ModelProfiles { get; set; }

        /// <summary>
        /// Grupo de trabajo de los proyctos
        /// </summary>
        public DbSet<GroupProjectInfo> GroupProjects { get; set; }

        /// <summary>
        /// Usuario de los grupos de trabajo
        /// </summary>
        public DbSet<GroupUserInfo> GroupUsers { get; set; }

        /// <summary>
        /// Grupos de trabajos de las vistas
        /// </summary>
        public DbSet<GroupViewInfo> GroupViews { get; set; }

        /// <summary>
        /// Turnos de los calendarios
        /// </summary>
        public DbSet<ShiftInfo> Shifts { get; set; }

        /// <summary>
        /// Documentos privados
        /// </summary>
        public DbSet<PrivateDocumentInfo> PrivateDocuments { get; set; }
        
        /// <summary>
        /// Plantillas de correo
        /// </summary>
        public DbSet<MailTemplateInfo> MailTemplates { get; set; }
        
        /// <summary>
        /// Almacenar los Tours 
        /// </summary>
        public DbSet<TourInfo> Tours { get; set; }

        /// <summary>
        /// Almcenar los pasos de los Tours
        /// </summary>
        public DbSet<TourStepInfo> TourSteps { get; set; }

        /// <summary>
        /// Almacenar los Usuarios de un tours
        /// </summary>
        public DbSet<TourUserInfo> TourUsers { get; set; }

        /// <summary>
        /// Uso de la Gamificación (OAB)
        /// </summary>
        public DbSet<WizardInfo> Wizards { get; set; }

        /// <summary>
        /// Uso de la Gamificación (OAB)
        /// </summary>
        public DbSet<WizardTourInfo> WizardTours { get; set; }

        /// <summary>
        /// Uso de la Gamificación (OAB)
        /// </summary>
        public DbSet<WizardUserInfo> WizardUsers { get; set; }

        /// <summary>
        /// Archivos de la Gamificación.
        /// </summary>
        public DbSet<FileInfo> Files { get; set; }

        /// <summary>
        /// Posiciones de los UCs en el historico
        /// </summary>
        public DbSet<PositionHistInfo> PositionHists { get; set; }

        /// <summary>
        /// Last Posiciones de los UCs
        /// </summary>
        public DbSet<PositionLastInfo> PositionLasts { get; set; }

        /// <summary>
        /// Contiene la rejilla de las coordendas del GeoFence
        /// </summary>
        public DbSet<GeoFenceInfo> GeoFences { get; set; }

        /// <summary>
        /// Contiene los formularios
        /// </summary>
        public DbSet<FormInfo> Forms { get; set; }


        #endregion

        /// <summary>
        ///     Mapea las tablas del contexto actual.
        /// </summary>
        /// <param name="modelBuilder">Constructor de modelos.</param>
        /// <remarks>Datos del método:
        ///     <para>Creación: 17-12-2012</para>
        /// </remarks>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Entity Framework builds this model once per context type and caches it. The schema
            // read by the first instance is therefore used for every later instance, even if the
            // provider later reports a different schema. Each entity type may be registered only
            // once here, since adding a second configuration for the same type throws. A DbSet
            // with no mapper added here is mapped by convention, so it gets a default table name
            // and ignores schema.
            modelBuilder.Configurations.Add(new Data.Mapper.ProjectMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ModelMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.StatusMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.StatusTransitionMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.StatusReasonMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.UserMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ProjectUserMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.UserAuthenticationMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CategoryTypeMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CategoryFieldMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CategoryTimeMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ServiceTypeMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RoleMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RoleAccessMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.PermissionMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RolePermissionMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FieldMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FieldStatusMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FieldValueMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FieldBuiltinMapper(schema));
            // The opened, closed, datawarehouse, all and history field data each have their own
            // entity and mapper, so each is configured independently of the others.
            modelBuilder.Configurations.Add(new Data.Mapper.FieldOpenedDataMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FieldClosedDataMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FieldDWDataMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FieldAllDataMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FieldHistoryDataMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.InterfaceMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.InterfaceStatusMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.InterfaceTypeMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.InterfaceBuiltinMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.InterfaceOperatorMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.InterfaceConstantMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.InterfaceTypeOperatorMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.InterfaceTypeConstantMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.InterfaceFunctionMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FolderMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FolderTypeMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FolderItemOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FolderItemClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CompanyMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ProjectCompanyMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.UserCompanyMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.UserCIOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.UserCIClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.GroupMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.UserGroupMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ProjectGroupMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ServiceGroupOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ServiceGroupClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ApprovalMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ApprovalOpenedDataMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ApprovalClosedDataMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ApprovalOpenedDetailMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ApprovalClosedDetailMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ApprovalGroupMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ContractMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ContractProjectMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ContractServiceOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ContractServiceClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ContractCIOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ContractCIClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ContractSlaOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ContractSlaClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ContractSelfMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CostCenterMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CostCenterProjectMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CostCenterItemMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CostMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CalendarMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CalendarHourMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CalendarDayMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ArticleCIOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ArticleCIClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ArticleItemOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ArticleItemClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ArticleCIDWMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ArticleItemDWMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CIItemOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CIItemClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.CIItemDWMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ServiceCIOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ServiceCIClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TimeSlaOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TimeSlaClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TimeMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TimeStatusMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TimeBuiltinMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TimeOpenedDataMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TimeClosedDataMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TimeAllDataMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TaskPredecessorMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TaskStatusMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TaskMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.SlaTempMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.HistoryOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.HistoryClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RelationTypeMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RelationClassMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.EventCIOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.EventCIClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.EventCIDWMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RuleMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RuleConditionMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RuleActionMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RuleActionTypeMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RuleActionTypeTableMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RuleParamMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RoutingMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RoutingConfigMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RoutingManualMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RoutingExecMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.MatrixMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.SurveyConfigMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.SurveyDataMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ConcurrencyMapper(schema));
            // Mappers from the shared library receive the same schema, so the shared entities are
            // read from the same schema as this application's own tables.
            modelBuilder.Configurations.Add(new Common.Data.Mapper.CatalogValuesMapper(schema));
            modelBuilder.Configurations.Add(new Common.Data.Mapper.CatalogCategoryMapper(schema));
            modelBuilder.Configurations.Add(new Common.Data.Mapper.AlertMapper(schema));
            modelBuilder.Configurations.Add(new Common.Data.Mapper.DashBoardMapper(schema));
            modelBuilder.Configurations.Add(new Common.Data.Mapper.ReportMapper(schema));
            modelBuilder.Configurations.Add(new Common.Data.Mapper.ScheduleMapper(schema));
            modelBuilder.Configurations.Add(new Common.Data.Mapper.AppSettingMapper(schema));
            modelBuilder.Configurations.Add(new Common.Data.Mapper.AuthProviderMapper(schema));
            modelBuilder.Configurations.Add(new Common.Data.Mapper.LdapConfigurationMapper(schema));
            modelBuilder.Configurations.Add(new Common.Data.Mapper.UserAuditMapper(schema));
            // The order of registration does not affect the model, so new mappers can be added
            // anywhere in this method.
            modelBuilder.Configurations.Add(new Data.Mapper.SettingMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ProcessMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ProcessProjectMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ProcessInstanceMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ServiceProcessOpenedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ServiceProcessClosedMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RiskMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RiskAnswerMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.RiskQuestionMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.IntegrationMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.WebServiceMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TemplateMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ProfileMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ModelProfileMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.GroupProjectMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.GroupUserMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.GroupViewMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.ShiftMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.PrivateDocumentMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.MailTemplateMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TourMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TourStepMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.TourUserMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.WizardMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.WizardTourMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.WizardUserMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FileMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.PositionHistMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.PositionLastMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.GeoFenceMapper(schema));
            modelBuilder.Configurations.Add(new Data.Mapper.FormMapper(schema));
        }
    }
}
