namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Asignacion de un atributo del LDAP a un campo del usuario
    /// </summary>
    public class LdapFieldInfo
    {
        /// <summary>
        /// Campo del usuario
        /// </summary>
        public LdapFieldType RenlazaFieldName { get; set; }

        /// <summary>
        /// Nombre del atributo en el LDAP
        /// </summary>
        public string LdapFieldName { get; set; }
    }
}
