using System;

namespace Renlaza.Component.Survey.Entities
{
    /// <summary>
    /// Configuración de la conexión a la base de datos del componente de encuestas.
    /// </summary>
    [Serializable]
    public class DbConfigurationInfo
    {
        /// <summary>
        /// Cadena de conexión.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Esquema de la base de datos.
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        /// Nombre del proveedor de datos.
        /// </summary>
        public string Provider { get; set; }
    }
}
