namespace Renlaza.Common.Exceptions
{
    /// <summary>
    /// Politicas de manejo de excepciones que usan las capas de la suite
    /// (atributo ExceptionCallHandler, UTCCallHandler y <see cref="ExceptionHandler"/>).
    /// Toda politica registra la excepcion; las de la familia de reemplazo
    /// (<see cref="LogAndWrap"/>, <see cref="Wrap"/>, <see cref="ThrowNewException"/>,
    /// <see cref="ExceptionShielding_LogAndReplace"/>, <see cref="CreateRaise"/>) envuelven
    /// la excepcion original cuando se debe relanzar; las demas la relanzan tal cual.
    /// </summary>
    public enum PolicyType
    {
        /// <summary>
        /// Politica por defecto
        /// </summary>
        Default,

        // Capa de acceso a datos
        DataAccess,
        DataAccessPolicy,
        CommonDataAccessPolicy,
        DataAccesLayerPolicy,
        AsmsDataAccessPolicy,
        DataExceptionHandling,
        DataInformation,
        LAYER_DAO,
        Data,
        Repository,
        CategoriesPolicy,

        // Capa de negocio
        Business,
        BUSINESS,
        BusinessPolicy,
        BusinessGlobal,
        BusinessRule,
        BusinessRules,
        BusinessComponent,
        BusinessExceptionHandling,
        BLL,
        Rule,
        QUAMELIOPolicy,
        Agility,
        Admin,

        // Servicios y clientes
        Service,
        ServiceLayer,
        ServiceBoundary,
        ServiceContract,
        ServiceExceptionPolicy,
        WCFClient,
        Client,
        ExternalDll,
        InfrastructurePolicy,

        // Presentacion
        Presentation,
        PresentationPolicy,
        SystemUI,

        // Generales
        COMMON,
        Generic,
        Exception,
        ExceptionPolicy,
        GeneralExceptionPolicy,
        GlobalManagmentPolicy,
        TwoLayers,
        FIRST,
        ExceptionTransactional,
        SilentTransactionalPublic,
        ThrowsException,
        ValidateAndLog,
        Tracing,
        LoggingPolicy,

        // Reemplazo: envuelven la excepcion original al relanzar
        LogAndWrap,
        Wrap,
        ThrowNewException,
        ExceptionShielding_LogAndReplace,
        CreateRaise
    }
}
