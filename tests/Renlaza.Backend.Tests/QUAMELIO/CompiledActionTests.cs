/*
 * Checks that a rule whose action is ExecuteCode runs code compiled by IRule.GetMethod against a
 * new incident, and that the changes the code makes are saved.
 */
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Modules;
using Renlaza.Backend.Tests.Common;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class CompiledActionTests
    {
        [Fact]
        public void ExecuteCode_RunsTheRulesCompiledCodeOnTheCase_AndSavesIt()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                var (project, open, closed) = suite.Project(RenlazaType.Incident, model);
                // The code reads and writes the case as context: it prefixes the subject and sets
                // the state to the closed state id, which is concatenated into the source.
                var code = suite.Container.Resolve<IRule>().GetMethod("context.Subject = \"Revisado: \" + context.Subject; context.StateId = " + closed + ";", RenlazaType.Incident);
                // The rule fires on cases of the model whose StateId equals the open state, and it
                // carries the compiled result under CompiledAction.PARAMETER_ASSEMBLY.
                suite.Rule(RenlazaType.Incident, model, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.ExecuteCode, (CompiledAction.PARAMETER_ASSEMBLY, code));

                // Adding the case in the open state is what makes the rule run; the test makes no
                // explicit evaluation call.
                var item = suite.Container.Resolve<IItems>().Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Sin red", ProjectId = project, ModelId = model, StateId = open });

                using (var db = new QUAMELIOContext())
                {
                    var saved = db.ItemDWLasts.Single(x => x.Id == item.Id);
                    Assert.Equal(("Revisado: Sin red", closed), (saved.Subject, saved.StateId.Value));
                }
            }
        }
    }
}
