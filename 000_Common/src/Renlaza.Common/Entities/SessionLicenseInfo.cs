namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Sesion de un usuario que ocupa una licencia
    /// </summary>
    public class SessionLicenseInfo
    {
        /// <summary>
        /// Identificador de la sesion
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Licencia que ocupa
        /// </summary>
        public int LicenseId { get; set; }

        /// <summary>
        /// Usuario de la sesion
        /// </summary>
        public int UserId { get; set; }
    }
}
