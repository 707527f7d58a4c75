using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos de un usuario (especialista o cliente) de la tabla de usuarios.
    /// </summary>
    [Serializable]
    public class UserInfo
    {
        /// <summary>
        /// Identificador del usuario
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre completo
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Nombre de usuario (login)
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Correo electrónico
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Indica si el usuario está activo
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Texto del estado activo del usuario (no se guarda)
        /// </summary>
        public string Active { get; set; }

        /// <summary>
        /// Indica si el usuario es propio del sistema
        /// </summary>
        public bool IsBuiltin { get; set; }

        /// <summary>
        /// Identificador del proveedor de autenticación
        /// </summary>
        public int? ProviderId { get; set; }

        /// <summary>
        /// Identificador del usuario en el directorio LDAP
        /// </summary>
        public string GuidLDAP { get; set; }

        /// <summary>
        /// Contraseña (no se guarda en esta tabla)
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Tipo de documento de identidad
        /// </summary>
        public string DocumentType { get; set; }

        /// <summary>
        /// Identificador del tipo de documento (no se guarda)
        /// </summary>
        public int? DocumentTypeId { get; set; }

        /// <summary>
        /// Descripción del tipo de documento
        /// </summary>
        public string DocumentTypeDescription { get; set; }

        /// <summary>
        /// Número de documento de identidad
        /// </summary>
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Teléfono 1
        /// </summary>
        public string Phone1 { get; set; }

        /// <summary>
        /// Teléfono 2
        /// </summary>
        public string Phone2 { get; set; }

        /// <summary>
        /// Teléfono 3
        /// </summary>
        public string Phone3 { get; set; }

        /// <summary>
        /// Extensión
        /// </summary>
        public string Ext { get; set; }

        /// <summary>
        /// Fax
        /// </summary>
        public string Fax { get; set; }

        /// <summary>
        /// Teléfono móvil
        /// </summary>
        public string Mobil { get; set; }

        /// <summary>
        /// Dirección 1
        /// </summary>
        public string Address1 { get; set; }

        /// <summary>
        /// Dirección 2
        /// </summary>
        public string Address2 { get; set; }

        /// <summary>
        /// Dirección 3
        /// </summary>
        public string Address3 { get; set; }

        /// <summary>
        /// Fecha de nacimiento
        /// </summary>
        public DateTime? BirthDate { get; set; }

        /// <summary>
        /// Comentarios
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Imagen del usuario
        /// </summary>
        public byte[] Picture { get; set; }

        /// <summary>
        /// Idioma (cultura) del usuario
        /// </summary>
        public string CultureName { get; set; }

        /// <summary>
        /// Zona horaria del usuario
        /// </summary>
        public string TimeZone { get; set; }

        /// <summary>
        /// Identificador de la ciudad
        /// </summary>
        public int? CityId { get; set; }

        /// <summary>
        /// Nombre de la ciudad
        /// </summary>
        public string CityDescription { get; set; }

        /// <summary>
        /// Identificador del país
        /// </summary>
        public int? CountryId { get; set; }

        /// <summary>
        /// Nombre del país
        /// </summary>
        public string CountryDescription { get; set; }

        /// <summary>
        /// Identificador del edificio
        /// </summary>
        public int? BuildingId { get; set; }

        /// <summary>
        /// Nombre del edificio
        /// </summary>
        public string BuildingDescription { get; set; }

        /// <summary>
        /// Identificador del piso
        /// </summary>
        public int? FloorId { get; set; }

        /// <summary>
        /// Nombre del piso
        /// </summary>
        public string FloorDescription { get; set; }

        /// <summary>
        /// Identificador de la sede
        /// </summary>
        public int? SiteId { get; set; }

        /// <summary>
        /// Nombre de la sede
        /// </summary>
        public string SiteDescription { get; set; }

        /// <summary>
        /// Identificador de la compañía
        /// </summary>
        public int? CompanyId { get; set; }

        /// <summary>
        /// Nombre de la compañía
        /// </summary>
        public string CompanyDescription { get; set; }

        /// <summary>
        /// Código del departamento
        /// </summary>
        public int? DepartmentCode { get; set; }

        /// <summary>
        /// Nombre del departamento
        /// </summary>
        public string DepartmentDescription { get; set; }

        /// <summary>
        /// Número del departamento
        /// </summary>
        public int? DepartmentNumber { get; set; }

        /// <summary>
        /// Descripción del número de departamento
        /// </summary>
        public string NumberDepartmentDescription { get; set; }

        /// <summary>
        /// Identificador del jefe
        /// </summary>
        public int? ChiefId { get; set; }

        /// <summary>
        /// Nombre del jefe
        /// </summary>
        public string ChiefName { get; set; }

        /// <summary>
        /// Identificador del cargo
        /// </summary>
        public int? JobId { get; set; }

        /// <summary>
        /// Nombre del cargo
        /// </summary>
        public string ChargeDescription { get; set; }

        /// <summary>
        /// Perfil del usuario en el proyecto (no se guarda en esta tabla)
        /// </summary>
        public int? ProfileId { get; set; }

        /// <summary>
        /// Código del perfil (no se guarda)
        /// </summary>
        public string CodeProfile { get; set; }

        /// <summary>
        /// Nivel del usuario (no se guarda)
        /// </summary>
        public int? Level { get; set; }

        /// <summary>
        /// Calendario del usuario en el proyecto (no se guarda en esta tabla)
        /// </summary>
        public int? CalendarId { get; set; }
    }
}
