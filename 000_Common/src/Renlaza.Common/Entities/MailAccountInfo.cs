using System;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Cuenta (servidor) de correo de salida
    /// </summary>
    [Serializable]
    public class MailAccountInfo
    {
        /// <summary>
        /// Identificador de la cuenta
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre de la cuenta (nombre del remitente)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Direccion de correo del remitente
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Servidor SMTP
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// Puerto del servidor SMTP
        /// </summary>
        public int? Port { get; set; }

        /// <summary>
        /// Usuario con el que se autentica en el servidor
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Clave del usuario
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Seguridad de la conexion
        /// </summary>
        public MailSecurity Security { get; set; }
    }
}
