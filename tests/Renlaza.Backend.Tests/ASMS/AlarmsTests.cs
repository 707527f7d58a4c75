/*
 * Calls AlarmAction directly with an opened event and checks the alert it stores, with
 * placeholders in its parameters filled from the event's properties.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Modules;
using Renlaza.Common.Entities;
using Renlaza.Common.Infraestructure;
using Renlaza.QUAMELIO.Entities;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class AlarmsTests
    {
        [Fact]
        public void AlarmAction_StoresAnActiveAlarmForTheEvent_WithItsParameters()
        {
            var previous = ApplicationContext.Instance;
            // AlarmAction takes its services from the global ApplicationContext, so the test
            // installs its own container and restores the previous instance in finally for other
            // tests.
            ApplicationContext.Instance = new ApplicationInstance { ApplicationContainer = AsmsContainer.Create() };
            try
            {
                var item = new EventOpenedInfo { Id = Unique.Id(), MachineName = "srv-01" };
                new AlarmAction().Execute(item, new Dictionary<string, string> { { "severity", "2" }, { "title", "Caida de {{MachineName}}" }, { "description", "Evento {{Id}}" } });

                using (var context = new BaseContext())
                {
                    var alert = context.Alerts.Single(x => x.ItemId == item.Id);
                    // {{MachineName}} and {{Id}} are replaced by the event's values, e.g. "Caida
                    // de srv-01"; Detail holds the event id as text.
                    Assert.Equal(new object[] { 13050, "Caida de srv-01", "Evento " + item.Id, item.Id.ToString(), (AlertSeverityCode)2, AlertStatusCode.Activated },
                        new object[] { alert.CategoryId, alert.Title, alert.Description, alert.Detail, alert.Severity, alert.Status });
                }
            }
            finally
            {
                ApplicationContext.Instance = previous;
            }
        }
    }
}
