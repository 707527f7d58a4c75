namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipos de objetos de Renlaza (casos, artículos, CIs, servicios, acuerdos, usuarios, grupos, ...).
    /// Se guarda como entero en la base de datos y su nombre se usa como nombre de registro en el contenedor.
    /// </summary>
    public enum RenlazaType
    {
        /// <summary>Incidente</summary>
        Incident = 1,
        /// <summary>Problema</summary>
        Problem = 2,
        /// <summary>Cambio</summary>
        Change = 3,
        /// <summary>Llamada de servicio</summary>
        ServiceCall = 4,
        /// <summary>Liberación</summary>
        Release = 5,
        /// <summary>Tarea</summary>
        Task = 6,
        /// <summary>Artículo de conocimiento</summary>
        Article = 7,
        /// <summary>Elemento de configuración</summary>
        CI = 8,
        /// <summary>Servicio</summary>
        Service = 9,
        /// <summary>Acuerdo de nivel de servicio</summary>
        SLA = 10,
        /// <summary>Acuerdo de nivel operacional</summary>
        OLA = 11,
        /// <summary>Contrato de soporte (underpinning contract)</summary>
        UC = 12,
        /// <summary>Proyecto</summary>
        Project = 13,
        /// <summary>Especialista</summary>
        Specialist = 14,
        /// <summary>Grupo</summary>
        Group = 15,
        /// <summary>Cliente</summary>
        Client = 16,
        /// <summary>Compañía</summary>
        Company = 17,
        /// <summary>Proveedor</summary>
        Provider = 18,
        /// <summary>Área</summary>
        Area = 19,
        /// <summary>Evento</summary>
        Event = 20,
        /// <summary>Contrato</summary>
        Contract = 21,
        /// <summary>Requerimiento</summary>
        Request = 22,
        /// <summary>Mantenimiento</summary>
        Maintenance = 23,
        /// <summary>Error conocido</summary>
        KnownError = 24,
        /// <summary>Encuesta</summary>
        Survey = 25,
        /// <summary>Auditoría</summary>
        Audit = 26,
        /// <summary>Incidentes (mismo valor que <see cref="Incident"/>)</summary>
        Incidents = Incident,
        /// <summary>Incidente de construcción</summary>
        BuildIncident = 28,
        /// <summary>Datos de conocimiento</summary>
        KnowledgeData = 29,
        /// <summary>Caso</summary>
        Case = 30,
        /// <summary>Grupo de clientes</summary>
        ClientGroup = 31,
        /// <summary>Elemento de configuración (mismo valor que <see cref="CI"/>)</summary>
        ConfigurationItem = CI,
        /// <summary>Artículo</summary>
        Articulo = 33,
        /// <summary>Item abierto</summary>
        ItemOpened = 34,
        /// <summary>Catálogo de servicios</summary>
        ServicesCatalog = 35,
        /// <summary>Elemento de configuración (mismo valor que <see cref="CI"/>)</summary>
        Ci = CI,
        /// <summary>Eventos</summary>
        Events = 37,
        /// <summary>Sla</summary>
        Sla = 38,
        /// <summary>Ola</summary>
        Ola = 39,
        /// <summary>Cliente (customer)</summary>
        Customer = 40,
        /// <summary>Especialista de grupo</summary>
        GroupSpecialist = 41,
        /// <summary>Unidad de grupo</summary>
        GroupUnit = 42,
        /// <summary>Activo</summary>
        Asset = 43,
        /// <summary>Catálogo de liberaciones</summary>
        ReleaseCatalog = 44,
        /// <summary>Entrega</summary>
        Deliver = 45,
        /// <summary>Actividad GIM</summary>
        GimActivity = 46,
        /// <summary>Ola de proyecto</summary>
        OlaProject = 47,
        /// <summary>Tarea base</summary>
        TaskBase = 48,
        /// <summary>Solicitud</summary>
        Solicitud = 49,
        /// <summary>Item</summary>
        Item = 50,
        /// <summary>Orden de trabajo</summary>
        WorkOrder = 51,
        /// <summary>Cambio (versión 2)</summary>
        ChangeV2 = 52,
        /// <summary>Requerimiento</summary>
        Requeriment = 53,
        /// <summary>Experiencia</summary>
        Experience = 54,
        /// <summary>Servicio (anterior)</summary>
        Service_Old = 55,
        /// <summary>CI: elemento de configuración</summary>
        CIConfigurationItem = 56,
        /// <summary>CI: componente</summary>
        CIComponentCI = 57,
        /// <summary>CI: conectable</summary>
        CIConnectable = 58,
        /// <summary>CI: aplicación</summary>
        CIApplication = 59,
        /// <summary>CI: hardware</summary>
        CIHardware = 60,
        /// <summary>CI: computador</summary>
        CIComputer = 61,
        /// <summary>CI: licencia</summary>
        CILicense = 62,
        /// <summary>CI: elemento</summary>
        CIElement = 63,
        /// <summary>Tiempo de servicio</summary>
        ServiceTime = 64,
        /// <summary>Paquetes</summary>
        Packages = 65,
        /// <summary>Artículo de conocimiento</summary>
        KnowledgeArticle = 66,
        /// <summary>Asunto</summary>
        Issue = 67,
        /// <summary>Correo</summary>
        Email = 68,
        /// <summary>Buzón de correo</summary>
        MailBox = 69,
        /// <summary>Formulario</summary>
        Form = 70,
        /// <summary>Regla de negocio</summary>
        BusinessRule = 71,
        /// <summary>Nodo de clúster</summary>
        ClusterNode = 72,
        /// <summary>Ticket</summary>
        Ticket = 73,
        /// <summary>Crear cambio</summary>
        CreateChange = 74,
        /// <summary>Crear incidente</summary>
        CreateIncident = 75,
        /// <summary>Crear problema</summary>
        CreateProblem = 76,
        /// <summary>Crear llamada de servicio</summary>
        CreateServiceCall = 77,
        /// <summary>Crear tarea</summary>
        CreateTask = 78,
        /// <summary>Crear servicio</summary>
        CreateService = 79,
        /// <summary>Crear SLA</summary>
        CreateSLA = 80,
        /// <summary>Crear solución</summary>
        CreateSolution = 81,
        /// <summary>Conocimiento</summary>
        Knowledge = 82,
        /// <summary>Partida de presupuesto</summary>
        BudgetItem = 83,
        /// <summary>Orden de servicio</summary>
        ServiceOrder = 84,
        /// <summary>Compra</summary>
        Purchase = 85,
        /// <summary>Área de proveedor</summary>
        ProviderArea = 86,
        /// <summary>Llamado (recall)</summary>
        Recall = 87,
        /// <summary>Autoservicio</summary>
        ServiceSelf = 88,
        /// <summary>Uc</summary>
        Uc = 89,
        /// <summary>Experiencia</summary>
        Experiencie = 90,
        /// <summary>Prueba</summary>
        Test = 91,
        /// <summary>Item de evento</summary>
        EventItem = 92,
        /// <summary>Factura</summary>
        Invoice = 93,
        /// <summary>Otro documento</summary>
        OtherDocument = 94,
        /// <summary>Atributo de CI</summary>
        CIAttribute = 95,
        /// <summary>Servicio como CI</summary>
        CIService = 96,
        /// <summary>Espacio de repositorio</summary>
        RepositorySpace = 97,
        /// <summary>Orden</summary>
        Order = 98,
        /// <summary>Catálogo de servicio</summary>
        Service_Catalog = 99,
        /// <summary>Item de servicio</summary>
        ServiceItem = 100
    }
}
