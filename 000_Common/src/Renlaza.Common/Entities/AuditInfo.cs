using System;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Registro de auditoria de una accion de un usuario
    /// </summary>
    public class AuditInfo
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
