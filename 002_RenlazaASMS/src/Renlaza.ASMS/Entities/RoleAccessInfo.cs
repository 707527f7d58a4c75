namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que encapsula los datos de la tabla AccesoPerfil.
    /// </summary>
    [System.Serializable]
    public class RoleAccessInfo
    {
        /// <summary>
        /// Obtiene o establece el id del acceso para el rol.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Obtiene o establece el id del Proyecto.
        /// </summary>
        public int? ProjectId { get; set; }
        /// <summary>
        /// Obtiene o establece el id del Grupo.
        /// </summary>
        public int? GroupId { get; set; }
        /// <summary>
        /// Obtiene o establece el id del Rol
        /// </summary>
        public int RoleId { get; set; }
        /// <summary>
        /// Obtiene o establece el id de Usuario
        /// </summary>
        public int? UserId { get; set; }
        /// <summary>
        /// Obtiene o establece si el Proyecto quedará en deny
        /// </summary>
        internal int ProjectDeny { get; set; }
        /// <summary>
        /// Obtiene o establece si el Proyecto quedará en deny
        /// </summary>
        public bool IsProjectDeny
        {
            // Any nonzero stored value reads as denied, not only 1.
            get { return ProjectDeny != 0; }
            // Writes store only 1 or 0, so a stored value such as 2 comes back as 1 after a read
            // and write.
            set { ProjectDeny = value ? 1 : 0; }
        }
        /// <summary>
        /// Grupo padre: sólo tendremos el valor para los accesos Heredados.
        /// </summary>
        public int? ParentGroupId { get; set; }
    }
}
