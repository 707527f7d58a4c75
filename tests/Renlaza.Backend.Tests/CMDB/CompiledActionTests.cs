/*
 * Checks that a rule with an ExecuteCode action runs compiled code on a new CI. IRule compiles a
 * snippet that prefixes the name with "old-" and sets the closed state. A rule on the CI category
 * and project fires while StateId equals the open state. After Add, a snapshot holding both
 * changes is expected.
 */
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Modules;
using Renlaza.Backend.Tests.Common;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.CMDB
{
    public class CompiledActionTests
    {
        [Fact]
        public void ExecuteCode_RunsTheRulesCompiledCodeOnTheCI_AndSavesIt()
        {
            using (var suite = new Suite())
            {
                int category = Suite.Model(RenlazaType.CI);
                var (project, open, closed) = suite.Project(RenlazaType.CI);
                var code = suite.Container.Resolve<IRule>().GetMethod("context.Name = \"old-\" + context.Name; context.StateId = " + closed + ";", RenlazaType.Ci);
                suite.Rule(RenlazaType.Ci, category, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.ExecuteCode, (CompiledAction.PARAMETER_ASSEMBLY, code));

                var ci = suite.Container.Resolve<ICI>().Add(new CIInfo { Name = "srv-web", Type = RenlazaType.CI, StateId = open, CategoryId = category, ResponsibleId = suite.UserId }, project);

                // A new context reads the database directly instead of going through the suite's
                // container.
                using (var db = new CMDBContext())
                {
                    Assert.Contains(db.CIsDW.Where(x => x.Id == ci.Id).ToList(), x => x.Name == "old-srv-web" && x.StateId == closed);
                }
            }
        }
    }
}
