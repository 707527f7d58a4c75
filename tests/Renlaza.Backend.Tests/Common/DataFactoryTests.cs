/*
 * Checks that DataFactory.GetProvider takes its provider name and schema from the program's
 * settings, and that a connection it creates reaches a SQLite database that already holds the
 * schema's tables.
 */
using System.Data.SQLite;
using Renlaza.Common.Data.Access;
using Xunit;

namespace Renlaza.Backend.Tests.Common
{
    public class DataFactoryTests
    {
        [Fact]
        public void GetProvider_ReadsTheProgramsSettings_AndItsDatabaseHasTheSchemaTables()
        {
            var provider = DataFactory.GetProvider();
            Assert.Equal(("System.Data.SQLite", "dbo"), (provider.ProviderName, provider.Schema));

            using (var connection = provider.CreateConnection())
            {
                Assert.IsType<SQLiteConnection>(connection);
                connection.Open();
                var command = connection.CreateCommand();
                // sqlite_master has one row per table, so a count of 5 means every named table
                // exists.
                command.CommandText = "SELECT count(*) FROM sqlite_master WHERE name IN ('AFW_USERS', 'ASMS_FOLDER_ITEM', 'ASS_CI_ARTICLE', 'QUAMELIO_EVENT_CI', 'CMDB_CI_USER')";
                // SQLite returns count(*) as a 64-bit integer, which is why the value is cast to
                // long and compared with 5L.
                Assert.Equal(5L, (long)command.ExecuteScalar());
            }
        }
    }
}
