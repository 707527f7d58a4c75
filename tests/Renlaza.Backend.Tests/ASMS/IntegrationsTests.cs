/*
 * Adds one active incident integration whose name is made distinct with Unique.Id, then checks
 * that List returns it with the same id and name. Add must fill integration.Id, because the
 * assertion matches on it.
 */
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class IntegrationsTests
    {
        [Fact]
        public void List_GivesEveryIntegration()
        {
            using (var suite = new Suite())
            {
                var integrations = suite.Container.Resolve<IIntegrations>();
                var integration = new IntegrationInfo { Name = "Correo " + Unique.Id(), Type = RenlazaType.Incident, IsActive = true, UserId = suite.UserId };
                integrations.Add(integration);

                Assert.Contains(integrations.List(), x => x.Id == integration.Id && x.Name == integration.Name);
            }
        }
    }
}
