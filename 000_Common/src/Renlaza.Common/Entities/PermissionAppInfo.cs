namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Permiso de un usuario en la aplicacion
    /// </summary>
    public class PermissionAppInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre (codigo) del permiso
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Indica si las acciones con este permiso se auditan
        /// </summary>
        public bool IsAudit { get; set; }
    }
}
