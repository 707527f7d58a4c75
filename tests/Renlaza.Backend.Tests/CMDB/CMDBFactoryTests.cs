/*
 * Expects no unresolved registrations from CMDBFactory; the check is given the Renlaza.CMDB
 * namespace and CMDBContext.
 */
using Renlaza.CMDB.Factories;
using Xunit;

namespace Renlaza.Backend.Tests.CMDB
{
    public class CMDBFactoryTests
    {
        [Fact]
        public void ResolvesEachClassItRegisters()
        {
            Assert.Empty(Registrations.Unresolved(new CMDBFactory(), "Renlaza.CMDB", "CMDBContext"));
        }
    }
}
