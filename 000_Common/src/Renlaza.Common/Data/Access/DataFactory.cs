using System;
using System.Configuration;
using System.Data.Common;
using System.IO;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    ///     Fábrica del proveedor de datos, leído del archivo de configuración del programa en ejecución
    ///     (cadena de conexión "Renlaza" con su proveedor; appSettings "Schema" y "SchemaScript").
    /// </summary>
    public static class DataFactory
    {
        /// <summary>
        ///     Nombre de la cadena de conexión en el archivo de configuración.
        /// </summary>
        private const string ConnectionName = "Renlaza";

        /// <summary>
        ///     Proveedor de datos, creado en el primer uso.
        /// </summary>
        private static readonly Lazy<DataProvider> provider = new Lazy<DataProvider>(CreateProvider);

        /// <summary>
        ///     Obtiene el proveedor de datos del programa.
        /// </summary>
        /// <returns>Proveedor de datos.</returns>
        public static DataProvider GetProvider()
        {
            return provider.Value;
        }

        /// <summary>
        ///     Crea el proveedor de datos y, si la base de datos aún no tiene tablas (archivo nuevo),
        ///     ejecuta el script de creación indicado en "SchemaScript" (ruta relativa al programa).
        /// </summary>
        /// <returns>Proveedor de datos.</returns>
        private static DataProvider CreateProvider()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[ConnectionName];
            DataProvider result = new DataProvider(settings.ConnectionString, settings.ProviderName, ConfigurationManager.AppSettings["Schema"]);
            string script = ConfigurationManager.AppSettings["SchemaScript"];
            if (!string.IsNullOrEmpty(script))
            {
                CreateSchema(result, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, script));
            }
            return result;
        }

        /// <summary>
        ///     Ejecuta el script de creación de tablas cuando la base de datos está vacía.
        /// </summary>
        /// <param name="provider">Proveedor de datos.</param>
        /// <param name="script">Ruta del script.</param>
        private static void CreateSchema(DataProvider provider, string script)
        {
            using (DbConnection connection = provider.CreateConnection())
            {
                connection.Open();
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT count(*) FROM sqlite_master";
                    if (Convert.ToInt64(command.ExecuteScalar()) > 0)
                    {
                        return;
                    }
                    using (DbTransaction transaction = connection.BeginTransaction())
                    {
                        command.Transaction = transaction;
                        command.CommandText = File.ReadAllText(script);
                        command.ExecuteNonQuery();
                        transaction.Commit();
                    }
                }
            }
        }
    }
}
