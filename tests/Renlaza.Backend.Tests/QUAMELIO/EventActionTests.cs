/*
 * Checks that an UpdateEvent rule of a project changes a newly added event whose condition
 * matches, setting its state to the one in the rule's parameter.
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
    public class EventActionTests
    {
        [Fact]
        public void UpdateEvent_OfAnEventRule_ChangesTheEventWhoseConditionHolds()
        {
            using (var suite = new Suite())
            {
                var (project, open, closed) = suite.Project(RenlazaType.Event);
                // The condition is StateId equal to the open state, with no model, and the
                // action's stateId parameter carries the closed state id as text.
                suite.Rule(RenlazaType.Events, null, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.UpdateEvent, ("stateId", closed.ToString()));

                // Adding the event in the open state triggers the rule, so the stored event is
                // expected to be closed.
                var added = suite.Container.Resolve<IEvents>().Add(new EventInfo { Identifier = "disk-full", ProjectId = project, StateId = open });

                using (var db = new QUAMELIOContext())
                {
                    Assert.Equal(closed, db.EventDWLasts.Single(x => x.Id == added.Id).StateId);
                }
            }
        }
    }
}
