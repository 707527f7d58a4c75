using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.Backend.Tests.Common;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.CMDB
{
    public class CIActionTests
    {
        [Fact]
        public void ChangeFieldCI_OfARuleOfTheCIsCategory_ChangesTheCIWhoseConditionHolds()
        {
            using (var suite = new Suite())
            {
                int category = Suite.Model(RenlazaType.CI);
                var (project, open, closed) = suite.Project(RenlazaType.CI);
                suite.Rule(RenlazaType.Ci, category, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.ChangeFieldCI, ("stateId", closed.ToString()));

                var ci = suite.Container.Resolve<ICI>().Add(new CIInfo { Name = "srv-web", Type = RenlazaType.CI, StateId = open, CategoryId = category, ResponsibleId = suite.UserId }, project);

                using (var db = new CMDBContext())
                {
                    Assert.Contains(db.CIsDW.Where(x => x.Id == ci.Id).ToList(), x => x.StateId == closed);
                }
            }
        }
    }
}
