using System;
namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que contiene los datos completos de un grupo de usuarios del Renlaza.ASMS
    /// </summary>
    [Serializable]
    public class GroupInfo
    {
        /// <summary>
        /// Identificador del grupo
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Nombre del grupo
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// identificador del lider del grupo
        /// </summary>
        public int UserId { get; set; }
        /// <summary>
        /// nombre del lider del grupo
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// Descripción del grupo
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Codigo de estado del grupo
        /// </summary>
        public int Active { get; set; }
        /// <summary>
        /// Guid del grupo LDAP
        /// </summary>
        public string GuidLDAP { get; set; }
        /// <summary>
        /// Inica si el grupo fue importado o no
        /// </summary>
        public bool IsImported { get { return !string.IsNullOrEmpty(GuidLDAP); } }
        /// <summary>
        /// Indica si un grupo es editable o no
        /// </summary>
        public bool IsEditable { get { return !IsImported; } }
        /// <summary>
        /// Campo que almacena precio del grupo
        /// </summary>
        public decimal? Price { get; set; }
        /// <summary>
        /// Campo que almacena el costo del grupo
        /// </summary>
        public decimal? Cost { get; set; }
    }
}
