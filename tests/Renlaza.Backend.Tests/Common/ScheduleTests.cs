using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.Common
{
    public class ScheduleTests
    {
        [Fact]
        public void Metrics_AddTheirScheduleForTheMetricTask_AndDeleteItWithTheMetric()
        {
            var metric = new MetricInfo { Name = "Tiempo " + Unique.Id(), Schedule = new ScheduleInfo() };
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                container.Resolve<IMetrics>().Add(metric);
            }
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var schedule = container.Resolve<IMetrics>().GetObject(metric.Id).Schedule;
                Assert.Equal(metric.ScheduleId, schedule.Id);
                Assert.Equal("Metric Schedule", schedule.Name);
                Assert.Equal((int)ProcessType.Metric, schedule.TaskId);
                Assert.Equal(ApplicationCode.ServiceCenter, schedule.ApplicationId);

                container.Resolve<IMetrics>().Delete(metric.Id);
                Assert.Null(container.Resolve<ISchedule>().Get(schedule.Id));
            }
        }

        [Fact]
        public void EventConfigs_WriteTheirScheduleInsideTheEventsTransaction()
        {
            var config = new EventConfigInfo { Name = "Visor " + Unique.Id(), IsActive = true, Schedule = new ScheduleInfo { Name = "Cada hora" } };
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                container.Resolve<IEvents>().AddConfig(config);
            }
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var stored = container.Resolve<IEvents>().GetConfig(config.Id);
                Assert.Equal("Cada hora", stored.Schedule.Name);
                stored.Schedule = new ScheduleInfo { Name = "Cada dia" };
                container.Resolve<IEvents>().UpdateConfig(stored);
            }
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                Assert.Equal("Cada dia", container.Resolve<ISchedule>().Get(config.ScheduleId.Value).Name);
                container.Resolve<IEvents>().DeleteConfig(config.Id);
            }
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                Assert.Null(container.Resolve<ISchedule>().Get(config.ScheduleId.Value));
            }
        }
    }
}
