using System.Data.Common;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    ///     Proveedor de datos: conexión, proveedor ADO.NET y esquema de la base de datos.
    /// </summary>
    public class DataProvider
    {
        /// <summary>
        ///     Constructor de la clase <see cref="DataProvider"/>.
        /// </summary>
        /// <param name="connectionString">Cadena de conexión.</param>
        /// <param name="providerName">Nombre invariante del proveedor ADO.NET.</param>
        /// <param name="schema">Esquema de la base de datos.</param>
        public DataProvider(string connectionString, string providerName, string schema)
        {
            ConnectionString = connectionString;
            ProviderName = providerName;
            Schema = schema;
        }

        /// <summary>
        ///     Cadena de conexión.
        /// </summary>
        public string ConnectionString { get; }

        /// <summary>
        ///     Nombre invariante del proveedor ADO.NET.
        /// </summary>
        public string ProviderName { get; }

        /// <summary>
        ///     Esquema de la base de datos.
        /// </summary>
        public string Schema { get; }

        /// <summary>
        ///     Crea una conexión nueva (sin abrir) a la base de datos.
        /// </summary>
        /// <returns>Conexión.</returns>
        public DbConnection CreateConnection()
        {
            DbConnection connection = DbProviderFactories.GetFactory(ProviderName).CreateConnection();
            connection.ConnectionString = ConnectionString;
            return connection;
        }
    }
}
