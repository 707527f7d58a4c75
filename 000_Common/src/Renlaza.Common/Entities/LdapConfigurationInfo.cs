using System.Collections.Generic;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Configuracion de importacion de un proveedor LDAP
    /// </summary>
    public class LdapConfigurationInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Proveedor de autenticacion LDAP
        /// </summary>
        public int LdapId { get; set; }

        /// <summary>
        /// Indica si esta activa
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Asignacion de atributos a campos
        /// </summary>
        public List<LdapFieldInfo> FieldsList { get; set; }

        /// <summary>
        /// Asignacion de atributos a campos en JSON, como se guarda
        /// </summary>
        internal string FieldsData
        {
            get { return FieldsList == null ? null : JsonSerializer.Serialize(FieldsList); }
            set { FieldsList = value == null ? null : JsonSerializer.Deserialize<List<LdapFieldInfo>>(value); }
        }

        /// <summary>
        /// Grupos a importar
        /// </summary>
        public List<ImportedGroupInfo> NodeList { get; set; }

        /// <summary>
        /// Opciones de lectura
        /// </summary>
        public LdapMappingOptionsInfo Options { get; set; }

        /// <summary>
        /// Programacion de la sincronizacion
        /// </summary>
        public int? ScheduleId { get; set; }

        /// <summary>
        /// Programacion de la sincronizacion
        /// </summary>
        public ScheduleInfo Schedule { get; set; }
    }
}
