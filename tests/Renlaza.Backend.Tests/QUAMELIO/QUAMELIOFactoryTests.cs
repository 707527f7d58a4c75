/*
 * Asserts that Registrations.Unresolved reports nothing for QUAMELIOFactory, given the
 * "Renlaza.QUAMELIO" prefix and "QUAMELIOContext".
 */
using Renlaza.QUAMELIO.Factories;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class QUAMELIOFactoryTests
    {
        [Fact]
        public void ResolvesEachClassItRegisters()
        {
            Assert.Empty(Registrations.Unresolved(new QUAMELIOFactory(), "Renlaza.QUAMELIO", "QUAMELIOContext"));
        }
    }
}
