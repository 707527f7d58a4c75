namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Niveles de acceso a los elementos de los flujos, de menor a mayor alcance (los niveles se comparan con &gt;= para acotarlos).
    /// </summary>
    public enum AccessLevel
    {
        /// <summary>
        /// Sin nivel de acceso definido.
        /// </summary>
        None = 0,

        /// <summary>
        /// Básico: solo los elementos propios del usuario.
        /// </summary>
        Basic = 1,

        /// <summary>
        /// Personal: elementos del usuario.
        /// </summary>
        Personal = 2,

        /// <summary>
        /// Usuario: elementos en los que participa el usuario.
        /// </summary>
        User = 3,

        /// <summary>
        /// Elementos de los que el usuario es responsable.
        /// </summary>
        Responsible = 4,

        /// <summary>
        /// Elementos delegados por el usuario.
        /// </summary>
        Delegator = 5,

        /// <summary>
        /// Elementos del contexto del usuario.
        /// </summary>
        Context = 6,

        /// <summary>
        /// Elementos del grupo del usuario.
        /// </summary>
        Group = 7,

        /// <summary>
        /// Elementos de los grupos del usuario.
        /// </summary>
        Groups = 8,

        /// <summary>
        /// Elementos del usuario y de sus grupos.
        /// </summary>
        PersonalAndGroups = 9,

        /// <summary>
        /// Listados de SLA.
        /// </summary>
        SLAList = 10,

        /// <summary>
        /// Consulta.
        /// </summary>
        View = 11,

        /// <summary>
        /// Creación.
        /// </summary>
        Create = 12,

        /// <summary>
        /// Edición.
        /// </summary>
        Edit = 13,

        /// <summary>
        /// Escritura.
        /// </summary>
        Write = 14,

        /// <summary>
        /// Elementos de los proyectos del usuario.
        /// </summary>
        Project = 15,

        /// <summary>
        /// Administración de los proyectos.
        /// </summary>
        AdministrationProject = 16,

        /// <summary>
        /// Acceso completo.
        /// </summary>
        Full = 17,

        /// <summary>
        /// Acceso total.
        /// </summary>
        Total = 18,

        /// <summary>
        /// Todos los elementos.
        /// </summary>
        All = 19,

        /// <summary>
        /// Administrador: sin restricciones.
        /// </summary>
        Administrator = 20
    }
}
