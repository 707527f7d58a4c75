using System;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Registro de auditoria como se guarda (tabla AFW_AUDIT). Es otra clase que <see cref="AuditInfo"/> porque un
    /// modelo de EF no admite dos entidades con el mismo nombre y CMDB ya mapea su AuditInfo.
    /// </summary>
    public class UserAuditInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Aplicacion
        /// </summary>
        public ApplicationCode Application { get; set; }

        /// <summary>
        /// Usuario
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Permiso (accion) auditado
        /// </summary>
        public int PermissionId { get; set; }

        /// <summary>
        /// Fecha de la accion
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Informacion adicional
        /// </summary>
        public string Additional { get; set; }
    }
}
