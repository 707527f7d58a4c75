using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos de autenticación de un usuario.
    /// </summary>
    [Serializable]
    public class UserAuthenticationInfo
    {
        /// <summary>
        /// Identificador del usuario.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Token de acceso.
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// Contraseña cifrada.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Semilla de la contraseña.
        /// </summary>
        public string PasswordSalt { get; set; }

        /// <summary>
        /// Fecha del último cambio de contraseña.
        /// </summary>
        public DateTime? PasswordChangeDate { get; set; }

        /// <summary>
        /// Fecha de la última solicitud de cambio de contraseña.
        /// </summary>
        public DateTime? PasswordChangeRequestDate { get; set; }

        /// <summary>
        /// Días de vigencia de la contraseña.
        /// </summary>
        public int? DaysPasswordExpiration { get; set; }

        /// <summary>
        /// Número de intentos fallidos de contraseña.
        /// </summary>
        public int NumberFailedPasswordAttempt { get; set; }

        /// <summary>
        /// Bloqueo del usuario (1 = bloqueado).
        /// </summary>
        public int LockedOut { get; set; }

        /// <summary>
        /// Indica si el usuario está bloqueado.
        /// </summary>
        public bool IsLockedOut
        {
            get { return LockedOut == 1; }
            set { LockedOut = value ? 1 : 0; }
        }

        /// <summary>
        /// Fecha del último bloqueo.
        /// </summary>
        public DateTime? LastLockedOutDate { get; set; }
    }
}
