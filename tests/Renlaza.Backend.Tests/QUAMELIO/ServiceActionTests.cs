/*
 * Checks that a Created rule on services, whose condition is the open state, changes a newly added
 * service to the state given as the action's stateId parameter.
 */
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.Backend.Tests.Common;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class ServiceActionTests
    {
        [Fact]
        public void Created_OfAServiceRule_ChangesTheServiceWhoseConditionHolds()
        {
            using (var suite = new Suite())
            {
                var (project, open, closed) = suite.Project(RenlazaType.Service);
                // The model is null for service rules. The action parameter "stateId" holds the
                // closed state that the service should end in.
                suite.Rule(RenlazaType.Service, null, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.Created, ("stateId", closed.ToString()));

                // The service is added in the open state, so adding it alone meets the rule's
                // condition.
                var service = suite.Container.Resolve<IService>().Add(new ServiceInfo { Name = "Correo", ProjectId = project, StateId = open, ResponsibleId = suite.UserId });

                using (var db = new QUAMELIOContext())
                {
                    // The effect is read back from ServiceDWLasts by the service's id.
                    Assert.Equal(closed, db.ServiceDWLasts.Single(x => x.Id == service.Id).StateId);
                }
            }
        }
    }
}
