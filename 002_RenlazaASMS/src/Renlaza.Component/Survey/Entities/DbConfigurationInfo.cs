using System;
using System.Data.Common;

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

        /// <summary>
        /// Conexión abierta que se usa en lugar de la cadena de conexión: la del contexto que llama, para escribir en su transacción.
        /// </summary>
        [field: NonSerialized]
        public DbConnection Connection { get; set; }
    }
}
