/*
 * Tests IEvents through the container of the QUAMELIO factory. It covers registering entries from
 * a machine event log, building correlation clauses from stored conditions, and closing and
 * reopening events together with their relations. The Config helper stores an active event
 * configuration with a fresh schedule id, which Process uses to find it. BuiltinRelation finds or
 * creates the event-to-event relation that correlation uses.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class EventsTests : IDisposable
    {
        /// <summary>
        /// There is one container per test instance; xUnit builds a new instance for each test, and
        /// Dispose releases the container.
        /// </summary>
        private readonly IUnityContainer container = Registrations.Container(new QUAMELIOFactory());
        private readonly IEvents rules;
        private readonly QUAMELIOContext context;

        public EventsTests()
        {
            rules = container.Resolve<IEvents>();
            context = container.Resolve<QUAMELIOContext>();
        }

        public void Dispose() => container.Dispose();

        /// <summary>
        /// Saves the configuration through EventConfigDAO so it has an Id and a ScheduleId when
        /// returned; the correlation clause defaults to none.
        /// </summary>
        private EventConfigInfo Config(int project, string log, string source, string correlation = null)
        {
            var config = new EventConfigInfo { Name = "Discos", LogName = log, SourceName = source, Password = "clave", IsActive = true,
                ProjectId = project, ScheduleId = Unique.Id(), CorrelationClause = correlation };
            container.Resolve<EventConfigDAO>().Add(config);
            return config;
        }

        /// <summary>The relation the correlation gives the events (the platform's built-in event to event relation).</summary>
        private int BuiltinRelation()
        {
            var relations = container.Resolve<RelationTypeDAO>();
            var builtin = relations.GetBuiltin(RenlazaType.Event, RenlazaType.Event);
            // The relation is created only when no earlier run left one in the test database, so
            // repeated runs reuse the same row.
            if (builtin == null)
            {
                builtin = new RelationTypeInfo { SourceType = RenlazaType.Event, TargetType = RenlazaType.Event, IsBuiltin = true, SourceName = "Correlaciona", TargetName = "Correlacionado por" };
                relations.Add(builtin);
            }
            return builtin.Id;
        }

        [Fact]
        public void Process_RegistersTheNewEntriesOfTheLog_AndCorrelatesThem_OnlyOnce()
        {
            // Mono's event log kept in files (the same API reads a server's log where there is one); the test
            // database keeps the events of earlier runs, which are not registered again: a new log each run.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), "w7-eventlog-" + Guid.NewGuid()));
            // Unique source and log names keep this run's entries apart from any others in the log
            // store.
            string source = "Disco" + Unique.Id(), log = "Monitor" + Unique.Id();
            EventLog.CreateEventSource(source, log);
            // Two identical error entries with event id 7 sit around one warning, and the
            // expectations below rely on this order.
            EventLog.WriteEntry(source, "Disco lleno", EventLogEntryType.Error, 7);
            EventLog.WriteEntry(source, "Disco casi lleno", EventLogEntryType.Warning, 8);
            EventLog.WriteEntry(source, "Disco lleno", EventLogEntryType.Error, 7);
            var seed = Seed.Of(RenlazaType.Event);
            int project = seed.Project, relation = BuiltinRelation();
            var config = Config(project, log, source, "Type == 1");

            // Running the same schedule twice must not register the entries a second time.
            rules.Process(config.ScheduleId.Value);
            rules.Process(config.ScheduleId.Value);

            var events = context.OpenedEvents.Where(x => x.ProjectId == project).OrderBy(x => x.Id).ToList();
            // There is one event per entry, in log order, even though the first and third entries
            // are the same.
            Assert.Equal("Error Warning Error", string.Join(" ", events.Select(x => x.Type)));
            // The entry's event id becomes the Identifier and its message becomes the Description.
            Assert.Equal(new[] { "7", "Disco lleno", source, log }, new[] { events[0].Identifier, events[0].Description, events[0].SourceName, events[0].LogName });
            // The first event also carries Recurrence 2 and a set LastCorrelationDate.
            Assert.Equal(2, events[0].Recurrence);
            Assert.NotNull(events[0].LastCorrelationDate);
            // The correlation relates the third event to the first, as its child, through the
            // built-in relation.
            Assert.Equal(new[] { events[2].Id }, rules.ListbyParentRules(events[0].Id, relation).Select(x => x.Id));
            // Processing records when the configuration last ran.
            Assert.NotNull(container.Resolve<EventConfigDAO>().GetObject(config.Id).LastExecutionDate);
        }

        [Fact]
        public void Correlations_BuildTheClauseOfTheConfig_FromItsConditionsAndConnectors()
        {
            var config = Config(Unique.Id(), "Monitor", "Disco");
            // A local helper builds a value condition on a field with ==, owned by the config
            // through ParentId.
            SearchCondition Condition(string field, string value) => new SearchCondition { ParentId = config.Id, ConditionType = SearchConditionType.Value,
                FieldType = FieldType.ShortText, FieldValue = field, OperatorValue = "==", Value = value };

            // The first condition alone gives the clause without parentheses, with the string
            // value quoted.
            Assert.Equal("SourceName == \"Disco\"", rules.AddCorrelation(Condition("SourceName", "Disco")));
            // A further condition joins the existing clause with the connector, the whole is
            // wrapped in parentheses, and the result is stored on the configuration.
            var clause = rules.AddCorrelation(Condition("MachineName", "srv1"), connector: "&&");
            Assert.Equal("(SourceName == \"Disco\" && MachineName == \"srv1\")", clause);
            Assert.Equal(clause, rules.GetConfig(config.Id).CorrelationClause);

            var first = rules.ListCorrelations(config.Id).First(x => x.FieldValue == "SourceName");
            // Deleting a condition returns the clause rebuilt from the conditions that are left.
            Assert.Equal("MachineName == \"srv1\"", rules.DeleteCorrelation(first.Id));

            rules.ValidateCorrelations("MachineName == \"srv1\"", RenlazaType.Event);
            // An incomplete expression fails validation, while the complete one above passes
            // without throwing.
            Assert.ThrowsAny<Exception>(() => rules.ValidateCorrelations("MachineName ==", RenlazaType.Event));
        }

        [Fact]
        public void Update_ToAFinalState_ArchivesTheEventWithItsRelations_AndReOpenBringsThemBack()
        {
            var seed = Seed.Of(RenlazaType.Event);
            // Each call adds a new open event of the seeded project, authored and modified by the
            // seeded user.
            EventInfo New() => rules.Add(new EventInfo { Identifier = "7", ProjectId = seed.Project, StateId = seed.Initial, AuthorId = seed.User, ModifierId = seed.User });
            var parent = New();
            var child = New();
            // 77 is passed both here and to ListbyParentRules below as the relation type of the
            // pair.
            rules.AddEvent(parent.Id, child.Id, 77);

            parent.StateId = seed.Final;
            // Moving to the seed's final state closes the event, as the returned isClosed shows.
            Assert.True(rules.Update(parent).isClosed);

            // The closed event leaves OpenedEvents, but GetObject still finds it with FinalStatus
            // 1.
            Assert.Null(context.OpenedEvents.Find(parent.Id));
            Assert.Equal(1, rules.GetObject(parent.Id).FinalStatus);
            // Its open relations are gone, and the pair is kept among the closed relations
            // instead.
            Assert.Empty(rules.ListbyParentRules(parent.Id, 77));
            Assert.Single(context.ClosedEventSelfs.Where(x => x.ParentId == parent.Id && x.ChildId == child.Id));

            // Reopening creates a new event in the initial state rather than reusing the closed
            // id.
            var reopened = rules.ReOpen(parent.Id);

            Assert.NotEqual(parent.Id, reopened.Id);
            Assert.Equal(seed.Initial, reopened.StateId);
            // The relation comes back on the new id and is removed from the closed relations of
            // the old one.
            Assert.Equal(new[] { child.Id }, rules.ListbyParentRules(reopened.Id, 77).Select(x => x.Id));
            Assert.Empty(context.ClosedEventSelfs.Where(x => x.ParentId == parent.Id));
        }
    }
}
