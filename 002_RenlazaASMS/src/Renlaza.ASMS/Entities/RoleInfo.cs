using Renlaza.Common.Entities;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que encapsula los datos de la tabla Perfiles.
    /// </summary>
    [System.Serializable]
    public class RoleInfo
    {
        /// <summary>
        /// Retorna o establece id del Rol.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Retorna o establece el nombre del Rol.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Retorna o establece la descripción de un Rol.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Retorna o establece si es editable el registro.
        /// </summary>
        public bool IsEditable
        {
            //Para los estandar, tanto agente, como cliente 
            //consideramos no poderlos editar por tema del login,
            //que no van a servir.
            get { return !IsBuiltin; }
        }

        /// <summary>
        /// Retorna o establece si está activo.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Retorna o establece si es un rol estandar.
        /// </summary>
        public bool IsBuiltin { get; set; }

        /// <summary>
        /// Retorna o establece el tipo de Rol
        /// </summary>
        public ApplicationCode AppCode { get; set; }

        /// <summary>
        /// Retorna o establece el concepto del rol
        /// </summary>
        public int? ConceptId { get; set; }
    }
}
