using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.QUAMELIO.Business.Rules;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Entities;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class EventsTests
    {
        private static EventConfigInfo Config(RulesContainer container, int project, string log, string source, string correlation = null)
        {
            var config = new EventConfigInfo { Name = "Discos", LogName = log, SourceName = source, Password = "clave", IsActive = true,
                ProjectId = project, ScheduleId = Unique.Id(), CorrelationClause = correlation };
            new EventConfigDAO(container.Context).Add(config);
            return config;
        }

        [Fact]
        public void Process_RegistersTheNewEntriesOfTheLog_AndCorrelatesThem_OnlyOnce()
        {
            // Mono's event log kept in files (the same API reads a server's log where there is one); the test
            // database keeps the events of earlier runs, which are not registered again: a new log each run.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), "w7-eventlog-" + Guid.NewGuid()));
            string source = "Disco" + Unique.Id(), log = "Monitor" + Unique.Id();
            EventLog.CreateEventSource(source, log);
            EventLog.WriteEntry(source, "Disco lleno", EventLogEntryType.Error, 7);
            EventLog.WriteEntry(source, "Disco casi lleno", EventLogEntryType.Warning, 8);
            EventLog.WriteEntry(source, "Disco lleno", EventLogEntryType.Error, 7);
            var seed = RulesContainer.Seed(RenlazaType.Event);
            int project = seed.Project;
            using (var container = new RulesContainer())
            {
                container.Fake<IStatus>().Answer(nameof(IStatus.ListInitialbyProject), a => new[] { new StatusInfo { Id = seed.Initial } }.ToList());
                container.Fake<IRelationType>().Answer(nameof(IRelationType.GetBuiltin), a => new RelationTypeInfo { Id = 77 });
                var rules = container.Rules<Events>();
                var config = Config(container, project, log, source, "Type == 1");

                rules.Process(config.ScheduleId.Value);
                rules.Process(config.ScheduleId.Value);

                var events = container.Context.OpenedEvents.Where(x => x.ProjectId == project).OrderBy(x => x.Id).ToList();
                Assert.Equal("Error Warning Error", string.Join(" ", events.Select(x => x.Type)));
                Assert.Equal(new[] { "7", "Disco lleno", source, log }, new[] { events[0].Identifier, events[0].Description, events[0].SourceName, events[0].LogName });
                Assert.Equal(2, events[0].Recurrence);
                Assert.NotNull(events[0].LastCorrelationDate);
                Assert.Equal(new[] { events[2].Id }, rules.ListbyParentRules(events[0].Id, 77).Select(x => x.Id));
                Assert.NotNull(new EventConfigDAO(container.Context).GetObject(config.Id).LastExecutionDate);
            }
        }

        [Fact]
        public void Correlations_BuildTheClauseOfTheConfig_FromItsConditionsAndConnectors()
        {
            using (var container = new RulesContainer())
            {
                var rules = container.Rules<Events>();
                var config = Config(container, Unique.Id(), "Monitor", "Disco");
                SearchCondition Condition(string field, string value) => new SearchCondition { ParentId = config.Id, ConditionType = SearchConditionType.Value,
                    FieldType = FieldType.ShortText, FieldValue = field, OperatorValue = "==", Value = value };

                Assert.Equal("SourceName == \"Disco\"", rules.AddCorrelation(Condition("SourceName", "Disco")));
                var clause = rules.AddCorrelation(Condition("MachineName", "srv1"), connector: "&&");
                Assert.Equal("(SourceName == \"Disco\" && MachineName == \"srv1\")", clause);
                Assert.Equal(clause, rules.GetConfig(config.Id).CorrelationClause);

                var first = rules.ListCorrelations(config.Id).First(x => x.FieldValue == "SourceName");
                Assert.Equal("MachineName == \"srv1\"", rules.DeleteCorrelation(first.Id));

                rules.ValidateCorrelations("MachineName == \"srv1\"", RenlazaType.Event);
                Assert.ThrowsAny<Exception>(() => rules.ValidateCorrelations("MachineName ==", RenlazaType.Event));
            }
        }

        [Fact]
        public void Update_ToAFinalState_ArchivesTheEventWithItsRelations_AndReOpenBringsThemBack()
        {
            var seed = RulesContainer.Seed(RenlazaType.Event);
            using (var container = new RulesContainer())
            {
                var rules = container.Rules<Events>();
                EventInfo New() => rules.Add(new EventInfo { Identifier = "7", ProjectId = seed.Project, StateId = seed.Initial, AuthorId = seed.User, ModifierId = seed.User });
                var parent = New();
                var child = New();
                rules.AddEvent(parent.Id, child.Id, 77);

                parent.StateId = seed.Final;
                Assert.True(rules.Update(parent).isClosed);

                Assert.Null(container.Context.OpenedEvents.Find(parent.Id));
                Assert.Equal(1, rules.GetObject(parent.Id).FinalStatus);
                Assert.Empty(rules.ListbyParentRules(parent.Id, 77));
                Assert.Single(container.Context.ClosedEventSelfs.Where(x => x.ParentId == parent.Id && x.ChildId == child.Id));

                var reopened = rules.ReOpen(parent.Id);

                Assert.NotEqual(parent.Id, reopened.Id);
                Assert.Equal(seed.Initial, reopened.StateId);
                Assert.Equal(new[] { child.Id }, rules.ListbyParentRules(reopened.Id, 77).Select(x => x.Id));
                Assert.Empty(container.Context.ClosedEventSelfs.Where(x => x.ParentId == parent.Id));
            }
        }
    }
}
