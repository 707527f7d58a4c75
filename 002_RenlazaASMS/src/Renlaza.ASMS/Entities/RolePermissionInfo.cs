namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// La clase que contiene la informacion de un permiso asociado a un rol.
    /// </summary>
    public class RolePermissionInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="RolePermissionInfo"/> class.
        /// </summary>
        public RolePermissionInfo()
        {
        }

        /// <summary>
        /// obtiene o establece  el identificador del permiso
        /// </summary>
        public int PermissionId { get; set; }

        /// <summary>
        ///  obtiene o establece el identificador del rol
        /// </summary>
        public int RoleId { get; set; }

        /// <summary>
        ///  obtiene o establece si el permisos tiene activada la funcion
        /// </summary>
        public int Audit { get; set; }

        /// <summary>
        /// obtiene o establece si el permisos tiene activada la funcion
        /// </summary>
        public bool IsAudit
        {
            // Any nonzero Audit reads as true, for example 5 gives true.
            get { return this.Audit == 0 ? false : true; }
            // Writes only 0 or 1, so an Audit of 5 read as true and written back becomes 1.
            set { this.Audit = value == false ? 0 : 1; }
        }
    }
}
