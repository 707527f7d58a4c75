/*
 * Tests the BillCreate rule action. A rule on incidents of one model in one project fires when
 * StateId equals the open state, with a cost surcharge of 50 and a price percentage of 10. Adding
 * an incident in that state should write an accounting row for the case with both values and the
 * signed-in user.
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
    public class AccountingActionTests
    {
        [Fact]
        public void BillCreate_AddsTheSurchargesToTheCasesAccounting()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                // The state id is passed as a string because condition values are strings.
                suite.Rule(RenlazaType.Incident, model, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.BillCreate, ("costSurcharge", "50"), ("pricePercentage", "10"));

                var item = suite.Container.Resolve<IItems>().Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Visita", ProjectId = project, ModelId = model, StateId = open });

                using (var db = new QUAMELIOContext())
                {
                    var accounting = db.ItemAccountingInfos.Single(x => x.ItemId == item.Id);
                    // The accounting fields are nullable, so .Value throws if the action left one
                    // unset.
                    Assert.Equal((50d, 10d, suite.UserId), (accounting.CostSurcharge.Value, accounting.PricePercentage.Value, accounting.UserId.Value));
                }
            }
        }
    }
}
