/*
 * Tests the agreement clocks kept by ITimes. The nested Model sets up, in its own container, three
 * states and a "Resolution" time from Open to Done whose clock runs in Open. It also sets an
 * opened SLA target of 60 minutes, or 30 for priority 1. Model.Item opens an item's clocks
 * backdated by a number of minutes, and each test then works in a fresh container and reads an
 * item's single clock through Clock. The tests cover a contract-type time reaching open
 * agreements, Process moving only running clocks, choosing the target and estimated date, judging
 * compliance at the end state, and closing and reopening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class TimesTests
    {
        private const RenlazaType Type = RenlazaType.Incident;

        /// <summary>
        /// A model with the states Open (the clock runs), Pending (it stops) and Done, and the SLA time "Resolution"
        /// from Open to Done whose target in the SLA is 60 minutes, 30 for priority 1.
        /// </summary>
        private class Model
        {
            /// <summary>
            /// Id and Sla are unique per Model, so the rows of each test stay apart; Open, Pending
            /// and Done are filled in by the constructor.
            /// </summary>
            public int Id = Unique.Id(), Sla = Unique.Id(), Open, Pending, Done;

            public Model()
            {
                using (var container = AsmsContainer.Create())
                {
                    var status = container.Resolve<IStatus>();
                    Open = State(status, "Open");
                    Pending = State(status, "Pending");
                    Done = State(status, "Done");
                    var times = container.Resolve<ITimes>();
                    var time = new TimeInfo { Name = "Resolution", ModelId = Id, StartStatusId = Open, EndStatusId = Done, ContractType = RenlazaType.SLA };
                    times.Add(time);
                    // Only Open is marked with Timer, so the clock runs in Open and stops in
                    // Pending.
                    times.UpdateStatus(new TimeStatusInfo { TimeId = time.Id, StatusId = Open, Timer = true });
                    var context = container.Resolve<BaseContext>();
                    // The opened SLA target is written straight to the context; priority 1 gets
                    // its own 30-minute target.
                    context.TimeSlaOpeneds.Add(new TimeSlaOpenedInfo { SlaId = Sla, TimeId = time.Id, Target = 60, Priorities = new List<TimePriorityInfo> { new TimePriorityInfo { PriorityId = 1, Target = 30 } } });
                    context.SaveChanges();
                }
            }

            private int State(IStatus status, string name)
            {
                var item = new StatusInfo { Name = name, Type = Type, ModelId = Id };
                // Add assigns the state's Id, which the method returns.
                status.Add(item);
                return item.Id;
            }

            /// <summary>Opens an item's clocks at the given minutes ago.</summary>
            public int Item(ITimes times, int minutesAgo, int? sla = null, int? priority = null)
            {
                int item = Unique.Id();
                // The clock starts minutesAgo minutes back in Open. It uses the given agreement or
                // the Model's one, the Model's id and the optional priority.
                times.AddbyItem(item, Type, sla ?? Sla, null, null, Open, null, null, null, Id, null, priority, DateTime.Now.AddMinutes(-minutesAgo));
                return item;
            }
        }

        /// <summary>
        /// Single makes each test expect exactly one clock per item; closed selects the closed
        /// clocks instead of the open ones.
        /// </summary>
        private static TimeDataInfo Clock(ITimes times, int item, bool closed = false) => times.ListData(item, Type, closed).Single();

        [Fact]
        public void Add_OfAContractType_GivesTheTimeToTheOpenAgreementsOfThatType()
        {
            using (var suite = new Suite())
            {
                var ola = suite.Container.Resolve<ISla>().Add(new SlaInfo { Name = "Soporte interno", ProjectId = Unique.Id(), ContractType = RenlazaType.OLA });
                var time = new TimeInfo { Name = "Respuesta", ContractType = RenlazaType.OLA, Target = 30 };

                suite.Container.Resolve<ITimes>().Add(time);

                // The 30-minute target of the new OLA time is expected on the row that ties it to
                // the open OLA agreement.
                Assert.Equal(30, suite.Container.Resolve<BaseContext>().TimeSlaOpeneds.Single(x => x.TimeId == time.Id && x.SlaId == ola.Id).Target);
            }
        }

        [Fact]
        public void Process_MovesTheRunningClocks_AndRaisesTimesChanged()
        {
            var model = new Model();
            int running, paused;
            using (var container = AsmsContainer.Create())
            {
                var times = container.Resolve<ITimes>();
                running = model.Item(times, 30);
                paused = model.Item(times, 30);
                // The paused item moved from Open to Pending 20 minutes ago, after 10 minutes of
                // running, so its clock stopped at 10.
                times.UpdatebyItem(paused, Type, model.Sla, null, null, model.Pending, model.Open, null, null, null, null, DateTime.Now.AddMinutes(-20));
            }
            // Process runs in a new container, apart from the one that opened the clocks.
            using (var container = AsmsContainer.Create())
            {
                var times = container.Resolve<ITimes>();
                var changed = new List<TimeDataInfo>();
                times.TimesChanged += (sender, e) => changed.AddRange(e.Data);

                times.Process();

                Assert.Contains(changed, x => x.ItemId == running);
                Assert.DoesNotContain(changed, x => x.ItemId == paused);
                // The running clock has 30 of its 60 minutes used, so its progress is about 50.
                Assert.InRange(Clock(times, running).Progress.Value, 49.9, 51);
                Assert.InRange(Clock(times, running).Time.Value, 29.9, 30.5);
                // The paused clock still shows the 10 minutes it ran before entering Pending.
                Assert.InRange(Clock(times, paused).Time.Value, 9.9, 10.1);
            }
        }

        [Fact]
        public void AddbyItem_TakesTheTargetOfTheItemsPriorityAndAgreement_AndEstimatesTheDate()
        {
            var model = new Model();
            using (var container = AsmsContainer.Create())
            {
                var times = container.Resolve<ITimes>();
                var general = Clock(times, model.Item(times, 10));
                var urgent = Clock(times, model.Item(times, 10, priority: 1));
                // A fresh agreement id has no target row, so this clock gets no target.
                var noAgreement = Clock(times, model.Item(times, 10, sla: Unique.Id()));

                // With no priority the 60-minute target applies, and the estimated date is the
                // start plus 60 minutes, within a second.
                Assert.Equal(60, general.EstimatedTime);
                Assert.Equal(general.StartDate.Value.AddMinutes(60), general.EstimatedDate.Value, TimeSpan.FromSeconds(1));
                Assert.Equal(30, urgent.EstimatedTime);
                Assert.Null(noAgreement.EstimatedTime);
                // Without a target neither an estimate nor a progress is computed.
                Assert.Null(noAgreement.Progress);
            }
        }

        [Fact]
        public void UpdatebyItem_ToTheEndState_StopsTheClockAndJudgesCompliance()
        {
            var model = new Model();
            using (var container = AsmsContainer.Create())
            {
                var times = container.Resolve<ITimes>();
                // Both items started 45 minutes ago; the late one has priority 1 and so a
                // 30-minute target.
                int inTime = model.Item(times, 45), late = model.Item(times, 45, priority: 1);
                foreach (var item in new[] { inTime, late })
                {
                    // Each item moves from Open to Done now; the priority is passed again for the
                    // late item.
                    times.UpdatebyItem(item, Type, model.Sla, null, null, model.Done, model.Open, null, null, null, item == late ? 1 : (int?)null, DateTime.Now);
                }

                // 45 minutes is within the 60-minute target, but beyond the 30-minute target of
                // priority 1.
                Assert.True(Clock(times, inTime).Complies);
                Assert.False(Clock(times, late).Complies);
                // The clock stops at the time spent, about 45 minutes.
                Assert.InRange(Clock(times, late).EndTime.Value, 44.9, 45.5);
                Assert.Equal(0, Clock(times, late).StatusType);
            }
        }

        [Fact]
        public void CloseAndReOpen_MoveTheClocksBetweenClosedAndOpenedItems()
        {
            var model = new Model();
            using (var container = AsmsContainer.Create())
            {
                var times = container.Resolve<ITimes>();
                int item = model.Item(times, 5), reopened = Unique.Id();

                // Close moves the item's clocks from the open list to the closed list.
                times.Close(item, Type);
                Assert.Empty(times.ListData(item, Type));
                Assert.Equal("Resolution", Clock(times, item, closed: true).TimeName);

                // ReOpen takes the new item id first and the closed item's id second. The clocks
                // return to the open list under the new id with the 60-minute target.
                times.ReOpen(reopened, item, Type);
                Assert.Empty(times.ListData(item, Type, closed: true));
                Assert.Equal(60, Clock(times, reopened).EstimatedTime);
            }
        }
    }
}
