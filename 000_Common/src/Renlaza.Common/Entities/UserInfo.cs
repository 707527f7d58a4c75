namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Usuario de la suite (cuenta de acceso compartida por las aplicaciones)
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre completo
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Correo electronico
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Telefono movil
        /// </summary>
        public string Mobil { get; set; }

        /// <summary>
        /// Imagen del usuario
        /// </summary>
        public byte[] Picture { get; set; }

        /// <summary>
        /// Zona horaria
        /// </summary>
        public string TimeZone { get; set; }
    }
}
