/*
 * Checks that adding a position for a CI evaluates that CI's geofence rule. The test sets up a
 * circular fence, a rule on LastPositioninGeoFence for the fence id whose action creates an alarm,
 * and two CIs in the same category and project. It then adds one position for each CI and reads
 * back the alarms the rule created, found by their title.
 */
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class PositionsTests
    {
        [Fact]
        public void Add_OfACIsPositionInsideAGeoFence_FiresTheCIsGeoFenceRule_AndOutsideDoesNot()
        {
            using (var suite = new Suite())
            {
                int category = Suite.Model(RenlazaType.CI);
                var (project, open, _) = suite.Project(RenlazaType.CI);
                // Latitude 4.601 lies 0.001 degrees from the centre's 4.6, and 4.7 lies 0.1
                // degrees away; the test expects only the first to fall inside the radius of 500.
                var fence = new GeoFenceInfo { Name = "Sede", Geometry = "CIRCLE (4.6 -74.08, 500)" };
                suite.Container.Resolve<IGeoFences>().Add(fence);
                suite.Rule(RenlazaType.Ci, category, project, "LastPositioninGeoFence(" + fence.Id + ")", FieldType.Boolean, "true", ActionType.CreateAlarm,
                    ("severity", "1"), ("title", "Geocerca " + project));
                var cis = suite.Container.Resolve<ICI>();
                var inside = cis.Add(new CIInfo { Name = "gps-1", Type = RenlazaType.CI, StateId = open, CategoryId = category, ResponsibleId = suite.UserId }, project);
                var outside = cis.Add(new CIInfo { Name = "gps-2", Type = RenlazaType.CI, StateId = open, CategoryId = category, ResponsibleId = suite.UserId }, project);

                var positions = suite.Container.Resolve<IPositions>();
                positions.Add(new PositionInfo { ItemType = RenlazaType.CI, ItemId = inside.Id, IsValid = true, Latitude = 4.601, Longitude = -74.08 });
                positions.Add(new PositionInfo { ItemType = RenlazaType.CI, ItemId = outside.Id, IsValid = true, Latitude = 4.7, Longitude = -74.08 });

                using (var db = new BaseContext())
                {
                    // The title includes the project id, so only this test's alarms are read, and
                    // only the inside CI has one.
                    Assert.Equal(new[] { inside.Id }, db.Alerts.Where(x => x.Title == "Geocerca " + project).Select(x => x.ItemId).ToList());
                }
            }
        }
    }
}
