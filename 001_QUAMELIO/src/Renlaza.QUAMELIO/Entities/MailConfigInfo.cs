using Renlaza.Common.Entities;
using System;
using Renlaza.Common.Util;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Configuracion correo
    /// </summary>
    [Serializable]
    public class MailConfigInfo
    {
        /// <summary>
        /// Id de la configuracion
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre de la configuracion
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Password de la cuenta
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Password de la cuenta encriptado
        /// </summary>
        public string DBPassword {
            // Password holds the only stored value. This getter encrypts it again on every read,
            // and the setter stores the decrypted text, so assigning DBPassword and then reading
            // Password gives the plain password.
            get { return Encryption.Encrypt(Password); }
            // Null or empty input here goes straight to Encryption.Decrypt with no check in this
            // class.
            set { Password = Encryption.Decrypt(value); }
        }

        /// <summary>
        /// Carpeta del correo
        /// </summary>
        public string Folder { get; set; }

        /// <summary>
        /// Puerto de la cuenta
        /// </summary>
        public int? Port { get; set; }

        /// <summary>
        /// Id del script
        /// </summary>
        public int? ScriptId { get; set; }

        /// <summary>
        /// Servidor de la cuenta
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// Protocolo
        /// </summary>
        public MailProtocol Protocol { get; set; }

        /// <summary>
        /// Protocolo Int
        /// </summary>
        public int IntProtocol
        {
            // The cast does not validate the value. Any int is accepted and stored in Protocol,
            // even one with no defined MailProtocol member, and it is returned unchanged by the
            // getter.
            get { return (int)Protocol; }
            set { Protocol = (MailProtocol)value; }
        }

        /// <summary>
        /// Usuario de la cuenta
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Seguridad
        /// </summary>
        public MailSecurity Security { get; set; }

        /// <summary>
        /// Seguridad Int
        /// </summary>
        public int IntSecurity
        {
            // Same as IntProtocol: any int is cast into Security without checking that
            // MailSecurity defines it.
            get { return (int)Security; }
            set { Security = (MailSecurity)value; }
        }

        /// <summary>
        /// Id del Schedule
        /// </summary>
        public int? ScheduleId { get; set; }

        /// <summary>
        /// Info del schedule
        /// </summary>
        public ScheduleInfo Schedule { get; set; }

        /// <summary>
        /// Deleta correos
        /// </summary>
        public bool DeleteEmails { get; set; }

        /// <summary>
        /// activo
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Fecha de la ultima ejecucion
        /// </summary>
        public DateTime? LastExecution { get; set; }
    }
}
