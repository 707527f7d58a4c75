namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Repositorio (conjunto de datos) sobre el que se hace una consulta.
    /// </summary>
    public enum RepositoryType
    {
        /// <summary>Repositorio de registros abiertos</summary>
        Opened = 1,
        /// <summary>Repositorio de registros cerrados</summary>
        Closed = 2,
        /// <summary>Todos los repositorios (abiertos y cerrados)</summary>
        All = 3,
        /// <summary>Repositorio de registros abiertos</summary>
        Open = 4,
        /// <summary>Repositorio de registros cerrados</summary>
        Closeds = 5,
        /// <summary>Repositorio de registros activos</summary>
        Actives = 6,
        /// <summary>Repositorio actual</summary>
        Current = 7,
        /// <summary>Repositorio histórico</summary>
        Historic = 8,
        /// <summary>Repositorio de historia</summary>
        history = 9,
        /// <summary>Registros disponibles</summary>
        Available = 10,
        /// <summary>Repositorio unificado (abiertos y cerrados)</summary>
        Unified = 11,
        /// <summary>Repositorio de elementos de trabajo</summary>
        WorkItem = 12,
        /// <summary>Registros según la jurisdicción del usuario</summary>
        Jurisdiction = 13,
        /// <summary>Repositorio de ITSM</summary>
        Itsm = 14,
        /// <summary>Repositorio en PostgreSQL</summary>
        Postgres = 15,
        /// <summary>Repositorio de servicios</summary>
        Service = 16,
        /// <summary>Repositorio de servicios cerrados</summary>
        ClosedService = 17,
        /// <summary>Repositorio de soporte</summary>
        Support = 18,
        /// <summary>Repositorio de soporte cerrado</summary>
        ClosedSupport = 19,
        /// <summary>Repositorio de la mesa de servicio</summary>
        ServiceDesk = 20,
        /// <summary>Repositorio de tareas</summary>
        Task = 21,
        /// <summary>Repositorio de proyectos</summary>
        Project = 22,
        /// <summary>Repositorio de referencia</summary>
        Reference = 23,
        /// <summary>Repositorio de versiones</summary>
        Version = 24,
        /// <summary>Repositorio de artículos</summary>
        Articles = 25,
        /// <summary>Repositorio de artículos abiertos</summary>
        Article_Opened = 26,
        /// <summary>CIs en administración</summary>
        InAdministration = 27,
        /// <summary>CIs en liberación</summary>
        InRelease = 28,
        /// <summary>Repositorio de CIs abiertos</summary>
        CiOpened = 29,
        /// <summary>Repositorio de CIs cerrados</summary>
        CiClosed = 30,
        /// <summary>Repositorio de activos</summary>
        Assets = 31,
        /// <summary>Repositorio de producción</summary>
        Production = 32,
        /// <summary>Repositorio principal</summary>
        Primary = 33,
        /// <summary>Repositorio estándar</summary>
        Standard = 34,
        /// <summary>Repositorio M0</summary>
        M0 = 35,
        /// <summary>Repositorio común</summary>
        Common = 36
    }
}
