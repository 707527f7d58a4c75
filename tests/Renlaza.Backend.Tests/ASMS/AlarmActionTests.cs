/*
 * Runs a case rule end to end. A rule whose condition matches the open state creates an alarm when
 * an incident is added, and the stored alert carries the rendered parameters.
 */
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class AlarmActionTests
    {
        [Fact]
        public void CreateAlarm_OfACaseRule_RaisesAnActiveAlarmOfTheCasesType()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                // The condition compares StateId numerically with the open state, so the item
                // added below matches it and the CreateAlarm action runs.
                suite.Rule(RenlazaType.Incident, model, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.CreateAlarm,
                    ("severity", "2"), ("title", "Caso {{IdbyProject}}"), ("description", "{{Subject}}"));

                var item = suite.Container.Resolve<IItems>().Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Sin red", ProjectId = project, ModelId = model, StateId = open });

                using (var db = new BaseContext())
                {
                    // The alert is found by the item's id and the rendered title prefix, which
                    // keeps alerts from other rules out.
                    var alert = db.Alerts.Single(x => x.ItemId == item.Id && x.Title.StartsWith("Caso "));
                    // {{IdbyProject}} is expected to render as 1 and {{Subject}} as "Sin red";
                    // severity "2" becomes code 2 and the alert starts activated.
                    Assert.Equal(new object[] { 13001, "Caso 1", "Sin red", "1", (AlertSeverityCode)2, AlertStatusCode.Activated },
                        new object[] { alert.CategoryId, alert.Title, alert.Description, alert.Detail, alert.Severity, alert.Status });
                }
            }
        }
    }
}
