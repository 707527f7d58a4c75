using Renlaza.Common.Entities;
using System.ComponentModel.DataAnnotations;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase de entidad <see cref="PermissionInfo">Permiso info</see>
    /// </summary>
    public class PermissionInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="PermissionInfo"/> class.
        /// </summary>
        public PermissionInfo()
        {
        }

        /// <summary>
        /// Gets o sets el Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets el name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets o sets  el identificador del padre
        /// </summary>
        public int? ParentId { get; set; }

        /// <summary>
        /// Indica si el permiso por defecto esta activo o no.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Atributo usado para al crear los permisos para un proyecto.
        /// </summary>
        public ApplicationCode Application { get; set; }

        /// <summary>
        /// Indica si el permiso tiene una funcion 
        /// </summary>
        public bool IsAudit { get; set; }
    }
}
