using System;
using System.IO;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.TaskService;
using Xunit;

namespace Renlaza.Backend.Tests.TaskService
{
    public class ProgramTests
    {
        [Fact]
        public void Once_RunsEachScheduledModuleOnce_WhichDoesItsWorkOnTheDatabase_AndFailsIfARunFails()
        {
            const int metricSchedule = 3; // the MetricsModule's schedule id in App.config
            using (var db = new QUAMELIOContext())
            {
                db.Metrics.RemoveRange(db.Metrics.Where(x => x.ScheduleId == metricSchedule));
                db.Metrics.Add(new MetricInfo { Name = "Disponibilidad", ScheduleId = metricSchedule });
                db.SaveChanges();
            }
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            int exit;
            try
            {
                exit = Program.Main(new[] { "--once" });
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Equal(1, exit);
            Assert.Contains("WebService takes mutex", output.ToString());
            Assert.Matches(@"Renlaza\.CMDB\.Modules\.WebServiceModule run 1: \w+", output.ToString());
            Assert.Matches(@"Renlaza\.Missing\.Module run 1: error: ", output.ToString());
            Assert.Matches(@"Renlaza\.QUAMELIO\.Modules\.MetricsModule run 1: ok", output.ToString());
            using (var db = new QUAMELIOContext())
            {
                Assert.NotNull(db.Metrics.Single(x => x.ScheduleId == metricSchedule).LastDate);
            }
        }
    }
}
