/*
 * Tests that metrics and event configurations keep their schedule as a separate record. A metric's
 * schedule is given a fixed name, task and application, and it is deleted along with the metric.
 * An event configuration's schedule is written, replaced and deleted through IEvents within a
 * Suite.
 */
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
            // The schedule starts empty; the assertions below show that Add fills in its name,
            // task and application.
            var metric = new MetricInfo { Name = "Tiempo " + Unique.Id(), Schedule = new ScheduleInfo() };
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                container.Resolve<IMetrics>().Add(metric);
            }
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                // metric.Id and ScheduleId were written back into the object by Add in the first
                // container, which is how this second container finds the metric.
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
            using (var suite = new Suite())
            {
                var events = suite.Container.Resolve<IEvents>();
                events.AddConfig(config);
                // ScheduleId is nullable, so .Value throws if AddConfig did not set it.
                Assert.Equal("Cada hora", suite.Container.Resolve<ISchedule>().Get(config.ScheduleId.Value).Name);

                config.Schedule = new ScheduleInfo { Name = "Cada dia" };
                events.UpdateConfig(config);
                // ScheduleId is read again after the update, so the check holds whether the
                // schedule is rewritten in place or replaced.
                Assert.Equal("Cada dia", suite.Container.Resolve<ISchedule>().Get(config.ScheduleId.Value).Name);

                events.DeleteConfig(config.Id);
                // After DeleteConfig, Get gives null for the schedule id.
                Assert.Null(suite.Container.Resolve<ISchedule>().Get(config.ScheduleId.Value));
            }
        }
    }
}
