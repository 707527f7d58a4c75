namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Aplicaciones de la suite
    /// </summary>
    public enum ApplicationCode
    {
        /// <summary>
        /// Principal (administracion de la plataforma)
        /// </summary>
        Main,
        /// <summary>
        /// Servicio ASMS
        /// </summary>
        ASMService,
        /// <summary>
        /// Gestion de casos QUAMELIO
        /// </summary>
        QUAMELIO,
        /// <summary>
        /// Centro de servicios
        /// </summary>
        ServiceCenter,
        /// <summary>
        /// Gestor de encuestas
        /// </summary>
        SurveyManager,
        /// <summary>
        /// Portal de especialistas
        /// </summary>
        SpecialistPortal,
        /// <summary>
        /// Solicitudes
        /// </summary>
        Request,
        /// <summary>
        /// Mesa de ayuda
        /// </summary>
        Helpdesk,
        /// <summary>
        /// Mesa de servicio Renlaza
        /// </summary>
        RENLAZA_SERVICE_DESK,
        /// <summary>
        /// Gestion de servicios
        /// </summary>
        ServiceManagement,
        /// <summary>
        /// Servicios de casos
        /// </summary>
        CasesServices,
        /// <summary>
        /// Mesa de servicio
        /// </summary>
        ServiceDesk,
        /// <summary>
        /// Base de datos de configuracion
        /// </summary>
        CMDB
    }
}
