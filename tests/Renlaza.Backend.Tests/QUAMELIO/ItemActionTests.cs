/*
 * Checks that an UpdateItem rule tied to a case model changes only cases of that model. Of two new
 * open incidents, only the one of the rule's model is moved to the closed state.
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
    public class ItemActionTests
    {
        [Fact]
        public void UpdateItem_OfARuleOfTheCasesModel_ChangesTheCaseOfTheModelWhoseConditionHolds()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                var (project, open, closed) = suite.Project(RenlazaType.Incident, model);
                // A second model id with no rule, for the case that must stay untouched.
                int other = Unique.Id();
                // The condition is StateId equal to open, and the action's stateId parameter is
                // the closed state id as text.
                suite.Rule(RenlazaType.Incident, model, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.UpdateItem, ("stateId", closed.ToString()));
                var items = suite.Container.Resolve<IItems>();

                var matching = items.Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Sin red", ProjectId = project, ModelId = model, StateId = open });
                var notMatching = items.Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Sin correo", ProjectId = project, ModelId = other, StateId = open });

                using (var db = new QUAMELIOContext())
                {
                    // The states are read back per id, in the order matching then not matching.
                    Assert.Equal(new int?[] { closed, open }, new[] { matching.Id, notMatching.Id }.Select(id => db.ItemDWLasts.Single(x => x.Id == id).StateId));
                }
            }
        }
    }
}
