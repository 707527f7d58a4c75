using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    ///     Configuración de Entity Framework para SQLite (EF6 la toma del ensamblado de los contextos).
    /// </summary>
    public class DataConfiguration : DbConfiguration
    {
        /// <summary>
        ///     Constructor de la clase <see cref="DataConfiguration"/>.
        /// </summary>
        public DataConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetProviderFactoryResolver(new FactoryResolver());
        }

        /// <summary>
        ///     Da la fábrica de cada conexión (la conexión SQLite no la expone).
        /// </summary>
        private class FactoryResolver : IDbProviderFactoryResolver
        {
            /// <summary>
            ///     Obtiene la fábrica de la conexión.
            /// </summary>
            /// <param name="connection">Conexión.</param>
            /// <returns>Fábrica de la conexión.</returns>
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                if (connection is SQLiteConnection)
                {
                    return SQLiteFactory.Instance;
                }
                if (connection is EntityConnection)
                {
                    return EntityProviderFactory.Instance;
                }
                return DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
