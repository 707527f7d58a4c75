using System;
using System.DirectoryServices.Protocols;
using Renlaza.Common.Entities;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que contiene la información de las credenciales de acceso al servidor Ldap.
    /// </summary>
    [Serializable]
    public class LdapInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LdapInfo()
        {
        }

        /// <summary>
        /// Obtiene o establece el identificador único del servidor ldap.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Obtiene o establece el nombre del servidor ldap.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Ruta completa del servidor LDAP.
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// Usuario con cuenta para consulta de la información del servidor.
        /// </summary>
        public string UserString { get; set; }
        /// <summary>
        /// Seguridad del servidor ldap, AD ó LDAP
        /// </summary>
        public int Security { get; set; }
        /// <summary>
        /// Dominio del servidor LDAP
        /// </summary>
        public string Server { get; set; }
        /// <summary>
        /// Usuario con permisos suficientes en el servidor LDAP
        /// </summary>
        public string User { get; set; }
        /// <summary>
        /// Clave del usuario que posee permisos en el LDAP.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Tipo de autentificación del servidor
        /// </summary>
        public AuthType? AuthType { get; set; }
        /// <summary>
        /// Valor booleano que indica si el servidor Ldap hara el manejo de los grupos y usuarios importados.
        /// </summary>
        public bool DefaultProvider { get; set; }
        /// <summary>
        /// Filtro para busqueda de usuarios
        /// </summary>
        public string UserFilter { get; set; }
        /// <summary>
        /// Filtro para busqueda de grupos de usuarios
        /// </summary>
        public string GroupFilter { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el nombre del usuario
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el email del usuario
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el cargo del usuario
        /// </summary> 
        public string Position { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene la identificación del usuario
        /// </summary> 
        public string Identification { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene la identificación del jefe inmediato del usuario
        /// </summary> 
        public string ImmediateBoss { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el nombre del usuario
        /// </summary> 
        public string NameField { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el departamento del usuario
        /// </summary> 
        public string Department { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el numero del telefono del usuario
        /// </summary> 
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el numero de la extension del usuario
        /// </summary> 
        public string OfficePhoneNumber { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el numero de la extension del usuario
        /// </summary> 
        public string OfficePhoneNumber2 { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el numero del fax del usuario
        /// </summary> 
        public string FaxNumber { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el numero del celular del usuario
        /// </summary> 
        public string MobileNumber { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el nombre de la compañia del usuario
        /// </summary> 
        public string Company { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene la localización del usuario
        /// </summary> 
        public string OfficeLocation { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene la dirección del usuario
        /// </summary> 
        public string Address { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene el código del país del usuario
        /// </summary> 
        public string CountryCode { get; set; }
        /// <summary>
        /// Nombre del atributo que contiene la ciudad del usuario
        /// </summary> 
        public string City { get; set; }
        /// <summary>
        /// Obtiene o establece el identificador del ldap
        /// </summary>
        public string LDAPId { get; set; }
        /// <summary>
        /// Nombre del campo para tomar como nombre del grupo para importar
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// schedule que se asocia a un servidor para calcular el valor de en que zona horaria se encuentra localizado el usuario
        /// </summary>
        public int? ScheduleId { get; set; }
        /// <summary>
        /// Separate from ScheduleId. Nothing here fills or syncs it, so it can be null while
        /// ScheduleId is set.
        /// </summary>
        public ScheduleInfo Schedule { get; set; }


    }
}
