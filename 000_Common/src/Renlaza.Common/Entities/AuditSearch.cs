namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Busqueda en la auditoria de acciones
    /// </summary>
    public class AuditSearch : PaginationInfo
    {
        /// <summary>
        /// Usuario
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Aplicacion
        /// </summary>
        public ApplicationCode? AppCode { get; set; }
    }
}
