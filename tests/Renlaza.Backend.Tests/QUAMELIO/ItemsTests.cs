/*
 * Exercises IItems against the test database: adding, relating, closing, reopening and routing
 * cases, accounting effort, rule evaluation, listing, searching, views and calendar export. The
 * constructor extends the QUAMELIO container with the CMDB registrations and installs it as the
 * application container. It then seeds a user, a project named after the model id, an initial and
 * a final incident state and an incident-to-incident relation type, and signs that user in on the
 * current thread. Dispose undoes the sign-in, the container and the application instance. Tests
 * built on Suite get their own project and container through the Cases and Condition helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.ASMS;
using Renlaza.Backend.Tests.Common;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Factories;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Entities;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Renlaza.Common.Security;
using Renlaza.Common.Util;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    /// <summary>Items as the task service resolves it (ASMSFactory, QUAMELIOFactory; CMDBFactory for the CIs it relates), on the test database.</summary>
    public class ItemsTests : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can put the application instance back as it was before this test.
        /// </summary>
        private readonly ApplicationInstance previous = ApplicationContext.Instance;
        private readonly IUnityContainer container = Registrations.Container(new QUAMELIOFactory());
        private readonly QUAMELIOContext context;
        /// <summary>
        /// These fields are filled by the constructor; the model id is fresh so the statuses and
        /// rules of this run stay separate from earlier rows.
        /// </summary>
        private readonly int modelId = Unique.Id(), userId, projectId, openState, closedState, relation;
        private readonly IItems items;

        public ItemsTests()
        {
            // The CMDB registrations are added before ApplicationContext.Instance is set, so the
            // installed container already resolves the CMDB context.
            container.AddExtension(new CMDBFactory());
            // Code that resolves through ApplicationContext now gets this same container.
            ApplicationContext.Instance = new ApplicationInstance { ApplicationContainer = container };
            items = container.Resolve<IItems>();
            context = container.Resolve<QUAMELIOContext>();

            // The user is saved first so its Id can serve as the project's owner.
            var user = context.Users.Add(new UserInfo { Name = "Agente", IsActive = true });
            context.SaveChanges();
            var project = new ProjectInfo { Name = "Mesa " + modelId, UserId = user.Id, Active = 1 };
            context.Projects.Add(project);
            // Initial and Final mark the state ReOpen returns to and the state Update closes on,
            // as the tests below expect.
            var open = new StatusInfo { Name = "Abierto", Type = RenlazaType.Incident, ModelId = modelId, Initial = 1 };
            var closed = new StatusInfo { Name = "Cerrado", Type = RenlazaType.Incident, ModelId = modelId, Final = 1 };
            context.Status.Add(open);
            context.Status.Add(closed);
            context.SaveChanges();
            var type = new RelationTypeInfo { SourceType = RenlazaType.Incident, TargetType = RenlazaType.Incident, SourceName = "Padre de", TargetName = "Hijo de" };
            container.Resolve<RelationTypeDAO>().Add(type);
            userId = user.Id;
            projectId = project.Id;
            openState = open.Id;
            closedState = closed.Id;
            relation = type.Id;
            // The signed-in identity carries userId with no permissions; without it AddItem
            // relates nothing, as a test below shows.
            Thread.CurrentPrincipal = new RenlazaPrincipal(new RenlazaIdentity(userId, "agente"), new List<PermissionAppInfo>());
        }

        public void Dispose()
        {
            // The principal is cleared before the container is disposed, and the application
            // instance is restored last.
            Thread.CurrentPrincipal = null;
            container.Dispose();
            ApplicationContext.Instance = previous;
        }

        [Fact]
        public void Add_StoresTheCaseWithItsNumberAndNames_AndEvaluatesTheRulesOfItsModel()
        {
            // The alarm rule is on the model and matches a Subject equal to Caso. It is created
            // before the case so that adding the case evaluates it.
            var rule = AlarmRule.Add(modelId.ToString(), projectId, "Subject", "\"Caso\"");

            ItemInfo added = items.Add(NewItem());

            // The project is new, so its first case is numbered 1.
            Assert.Equal("1", added.IdbyProject);
            Assert.Equal("Abierto", added.StateName);
            Assert.Equal("Mesa " + modelId, added.ProjectName);
            Assert.False(added.isClosed);
            using (var db = new QUAMELIOContext())
            {
                // Both the open repository and the DW copy hold the case.
                Assert.Equal("Caso", db.ItemsOpened.Single(x => x.Id == added.Id).Subject);
                Assert.Equal("1", db.ItemDWLasts.Single(x => x.Id == added.Id).IdbyProject);
            }
            // Only the added case raised the alert.
            Assert.Equal(new[] { added.Id }, AlarmRule.Alerts(rule));
        }

        [Fact]
        public void AddItem_RelatesTheCasesWithANoteOnBoth_AndDeleteItem_UnrelatesThem()
        {
            ItemInfo parent = items.Add(NewItem()), child = items.Add(NewItem());

            // Relating the cases records an ItemCIAdd note on each of the two cases, and the pair
            // is listed from both sides.
            items.AddItem(parent.Id, child.Id, relation);

            Assert.Equal(new[] { child.Id }, items.ListbyParent(parent.Id, relation, RepositoryType.Available).Select(x => x.Id));
            Assert.Equal(new[] { parent.Id }, items.ListbyChild(child.Id, relation, RepositoryType.Available).Select(x => x.Id));
            using (var db = new QUAMELIOContext())
            {
                Assert.Equal(2, db.HistoryOpenedNotes.Count(x => (x.ItemId == parent.Id || x.ItemId == child.Id) && x.ItemType == RenlazaType.Incident && x.Type == NoteType.ItemCIAdd));
            }

            items.DeleteItem(parent.Id, child.Id, relation);

            Assert.Empty(items.ListbyParent(parent.Id, relation, RepositoryType.Available));
        }

        [Fact]
        public void AddItem_WithoutACurrentUser_RelatesNothing()
        {
            ItemInfo parent = items.Add(NewItem()), child = items.Add(NewItem());
            // Clearing the principal after the cases exist means only AddItem runs without a
            // current user.
            Thread.CurrentPrincipal = null;

            items.AddItem(parent.Id, child.Id, relation);

            Assert.Empty(items.ListbyParent(parent.Id, relation, RepositoryType.Available));
        }

        [Fact]
        public void AddCI_RelatesTheCIWithTheNoteOfTheCIRegisteredAsCI_AndDeleteCI_UnrelatesIt()
        {
            ItemInfo item = items.Add(NewItem());
            // The CI is stored through the CMDB context of the same container.
            var server = container.Resolve<CMDBContext>().CIOpeneds.Add(new CIOpenedInfo { Name = "Servidor", Type = RenlazaType.CI });
            container.Resolve<CMDBContext>().SaveChanges();
            int ci = server.Id;

            // The note is recorded against the CI id with ItemType CI, as exactly one row.
            items.AddCI(item.Id, ci, relation);

            Assert.Equal(new[] { item.Id }, items.ListbyCI(ci, relation, RepositoryType.Available).Select(x => x.Id));
            using (var db = new QUAMELIOContext())
            {
                Assert.Equal(1, db.HistoryOpenedNotes.Count(x => x.ItemId == ci && x.ItemType == RenlazaType.CI));
            }

            items.DeleteCI(item.Id, ci, relation);

            Assert.Empty(items.ListbyCI(ci, relation, RepositoryType.Available));
        }

        [Fact]
        public void Update_ToAFinalState_MovesTheCaseAndItsCIsToTheClosedRepository()
        {
            ItemInfo item = items.Add(NewItem());
            int ci = Unique.Id();
            // A CI id is linked directly in the open CI table, with no CI row, so closing has
            // something to move.
            new CIItemOpenedDAO(context).Add(item.Id, ci, relation, userId, DateTime.Now);

            // The update is made through an ItemOpened copy of the case in the final state, with
            // ModifiedDate cleared.
            items.Update(new ItemOpened(item) { StateId = closedState, ModifiedDate = null });

            using (var db = new QUAMELIOContext())
            {
                // Closing removes the open row, stamps ClosedDate on the DW row and moves the CI
                // links from the open table to the closed table.
                Assert.False(db.ItemsOpened.Any(x => x.Id == item.Id));
                Assert.NotNull(db.ItemDWLasts.Single(x => x.Id == item.Id).ClosedDate);
                Assert.Equal(new[] { ci }, db.CIItemCloseds.Where(x => x.ParentId == item.Id).Select(x => x.ChildId));
                Assert.False(db.CIItemOpeneds.Any(x => x.ParentId == item.Id));
            }
            // The CI's case is then found in the Historic repository.
            Assert.Equal(new[] { item.Id }, items.ListbyCI(ci, relation, RepositoryType.Historic).Select(x => x.Id));
        }

        [Fact]
        public void ReOpen_CreatesTheCaseAgainInTheInitialStateOfItsModel_WithItsCIs()
        {
            ItemInfo item = items.Add(NewItem());
            int ci = Unique.Id();
            new CIItemOpenedDAO(context).Add(item.Id, ci, relation, userId, DateTime.Now);
            items.Update(new ItemOpened(item) { StateId = closedState, ModifiedDate = null });

            // ReOpen returns the nullable id of the new case.
            int reopened = items.ReOpen(item.Id).Value;

            // Reopening gives a new id, keeps the number within the project and records the closed
            // state as the previous state.
            Assert.NotEqual(item.Id, reopened);
            using (var db = new QUAMELIOContext())
            {
                ItemOpened opened = new ItemOpenedDAO(db).GetCompleteObject(reopened);
                Assert.Equal(openState, opened.StateId);
                Assert.Equal(closedState, opened.PreviousStateId);
                Assert.Equal(item.IdbyProject, opened.IdbyProject);
                // The DW row of the old id is replaced by one for the new id in the open state,
                // and the CI links are open again.
                Assert.False(db.ItemDWLasts.Any(x => x.Id == item.Id));
                Assert.Equal(openState, db.ItemDWLasts.Single(x => x.Id == reopened).StateId);
                Assert.Equal(new[] { ci }, db.CIItemOpeneds.Where(x => x.ParentId == reopened).Select(x => x.ChildId));
            }
        }

        [Fact]
        public void ReOpen_OfACaseThatIsNotClosed_ReturnsNull()
        {
            ItemInfo item = items.Add(NewItem());

            // ReOpen gives null both for an open case and for an id that matches no case.
            Assert.Null(items.ReOpen(item.Id));
            Assert.Null(items.ReOpen(Unique.Id()));
        }

        [Fact]
        public void EvaluateRules_AsTheTimeModuleResolvesIt_EvaluatesEachOpenCase()
        {
            ItemInfo first = items.Add(NewItem()), second = items.Add(NewItem());
            // The rule matches StateName Abierto, which both open cases have.
            var rule = AlarmRule.Add(modelId.ToString(), projectId, "StateName", "\"Abierto\"");

            // IEvaluable is resolved by the case type name; the extra unknown id must neither
            // throw nor raise an alert.
            container.Resolve<IEvaluable>(RenlazaType.Incident.ToString()).EvaluateRules(new List<int> { first.Id, second.Id, Unique.Id() });

            Assert.Equal(new[] { first.Id, second.Id }, AlarmRule.Alerts(rule));
        }

        [Fact]
        public void AddAccounting_AddsTheEffortOfAllRecordsToTheCase()
        {
            ItemInfo item = items.Add(NewItem());

            // 30 is recorded by user and amount, then 15 by record, so the case's effort is the
            // sum, 45.
            items.AddAccounting(item.Id, userId, 30);
            ItemInfo result = items.AddAccounting(new ItemAccountingInfo { ItemId = item.Id, Effort = 15 });

            Assert.Equal(45, result.Effort);
            using (var db = new QUAMELIOContext())
            {
                Assert.Equal(45, db.ItemsOpened.Single(x => x.Id == item.Id).Effort);
                // The second record names no user, yet both rows are expected with userId.
                Assert.Equal(new int?[] { userId, userId }, db.ItemAccountingInfos.Where(x => x.ItemId == item.Id).Select(x => x.UserId));
            }
        }

        [Fact]
        public void List_OfTheOpenedRepository_FindsTheOpenCasesWithTheirNames_AsCountListCountsThem()
        {
            using (var suite = new Suite())
            {
                int ci = Unique.Id();
                // Only the monitor case has the CI, and the suite user is its customer.
                var (project, _, monitor, printer) = Cases(suite, Unique.Id(), ci);
                var items = suite.Container.Resolve<IItems>();

                // The list of the opened repository is ordered by id for comparison.
                var list = items.List(project, RenlazaType.Incident, null, RepositoryType.Opened).OrderBy(x => x.Id).ToList();

                // CustomerName is the name of the suite user on the monitor case, and null on the
                // printer case, which has no customer.
                Assert.Equal(new[] { (monitor.Id, "Abierto", "Mesa", "Ana", false), (printer.Id, "Abierto", "Mesa", null, false) },
                    list.Select(x => (x.Id, x.StateName, x.ProjectName, x.CustomerName, x.isClosed)));
                Assert.Equal(2, items.CountList(project, RenlazaType.Incident, RepositoryType.Opened));
                // Listing by CI, by a given client and by the clients of the projects each finds
                // only the monitor case.
                Assert.Equal(new[] { monitor.Id }, items.ListbyCI(ci, new[] { project }, new[] { RenlazaType.Incident }, null, RepositoryType.Opened).Select(x => x.Id));
                Assert.Equal(new[] { monitor.Id }, items.ListbyClient(suite.UserId, new[] { project }, new[] { RenlazaType.Incident }, null, RepositoryType.Opened).Select(x => x.Id));
                Assert.Equal(new[] { monitor.Id }, items.ListbyClient(new[] { project }, new[] { RenlazaType.Incident }, null, RepositoryType.Opened).Select(x => x.Id));
            }
        }

        [Fact]
        public void Search_OfTheOpenedRepository_FindsOnlyTheCaseThatMatches_AsCountSearchCountsIt()
        {
            using (var suite = new Suite())
            {
                var (project, _, monitor, _) = Cases(suite, Unique.Id());
                var items = suite.Container.Resolve<IItems>();
                var subject = Condition("Subject", FieldType.ShortText, "==", "Monitor parpadea");

                // The free text and the Subject condition both find only the monitor case, and the
                // counts agree.
                Assert.Equal(new[] { monitor.Id }, items.Search("monitor", project, RenlazaType.Incident, null, RepositoryType.Opened).Select(x => x.Id));
                Assert.Equal(new[] { monitor.Id }, items.Search(subject, project, RenlazaType.Incident, null, RepositoryType.Opened).Select(x => x.Id));
                Assert.Equal(1, items.CountSearch("monitor", project, RenlazaType.Incident, RepositoryType.Opened));
                Assert.Equal(1, items.CountSearch(subject, project, RenlazaType.Incident, RepositoryType.Opened));
            }
        }

        [Fact]
        public void View_FindsOnlyTheCaseItsWhereClauseSelects_AsCountViewCountsIt()
        {
            using (var suite = new Suite())
            {
                var (project, _, monitor, _) = Cases(suite, Unique.Id());
                var items = suite.Container.Resolve<IItems>();
                var views = suite.Container.Resolve<IView>();
                var view = new ViewInfo { Name = "Monitores", Type = RenlazaType.Incident, ProjectId = project };
                views.AddView(view);
                // The view's where row is this condition, tied to the view by ParentId once
                // AddView has given the view an Id.
                var where = Condition("Subject", FieldType.ShortText, "==", "Monitor parpadea").Single();
                where.ParentId = view.Id;
                views.AddWhere(where);

                Assert.Equal(new[] { monitor.Id }, items.View(view.Id, project, RenlazaType.Incident, null, RepositoryType.Opened).Select(x => x.Id));
                Assert.Equal(1, items.CountView(view.Id, project, RenlazaType.Incident, RepositoryType.Opened));
            }
        }

        [Fact]
        public void List_OfTheClosedRepository_HasOnlyTheClosedCase_AndOfAll_BothCases()
        {
            using (var suite = new Suite())
            {
                var (project, closed, monitor, printer) = Cases(suite, Unique.Id());
                var items = suite.Container.Resolve<IItems>();
                // Closing the printer case leaves it alone in the closed repository, with isClosed
                // true and the Cerrado state name.
                items.Update(new ItemOpened(printer) { StateId = closed, ModifiedDate = null });

                Assert.Equal(new[] { (printer.Id, "Cerrado", true) }, items.List(project, RenlazaType.Incident, null, RepositoryType.Closed).Select(x => (x.Id, x.StateName, x.isClosed)));
                // The All repository covers both repositories.
                Assert.Equal(new[] { monitor.Id, printer.Id }, items.List(project, RenlazaType.Incident, null, RepositoryType.All).Select(x => x.Id).OrderBy(x => x));
            }
        }

        [Fact]
        public void ListBasic_AndSearchBasic_OfTheClosedRepository_ListOnlyTheClosedCases()
        {
            using (var suite = new Suite())
            {
                var (project, closed, _, printer) = Cases(suite, Unique.Id());
                var items = suite.Container.Resolve<IItems>();
                items.Update(new ItemOpened(printer) { StateId = closed, ModifiedDate = null });

                Assert.Equal(new[] { printer.Id }, items.ListBasic(project, RenlazaType.Incident, null, RepositoryType.Closed).Select(x => x.Id));
                // The text "a" occurs in both subjects, so only the repository filter keeps the
                // monitor case out.
                Assert.Equal(new[] { printer.Id }, items.SearchBasic("a", project, RenlazaType.Incident, null, RepositoryType.Closed).Select(x => x.Id));
            }
        }

        [Fact]
        public void Search_OfAllCases_ByAFieldOrATime_ReadsTheDataOfTheOpenAndTheClosedCases()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id(), field = Unique.Id();
                // The time is defined on the model before the cases are created.
                var time = new TimeInfo { Name = "Solución", ModelId = model };
                suite.Container.Resolve<ITimes>().Add(time);
                var (project, closed, monitor, printer) = Cases(suite, model);
                var items = suite.Container.Resolve<IItems>();
                items.Update(new ItemOpened(printer) { StateId = closed, ModifiedDate = null });
                using (var db = new QUAMELIOContext())
                {
                    // The same field value is stored as open data for the open case and as closed
                    // data for the closed one.
                    db.FieldOpenedData.Add(new FieldOpenedDataInfo { FieldId = field, ItemId = monitor.Id, Type = RenlazaType.Incident, StringValue = "rojo" });
                    db.FieldClosedData.Add(new FieldClosedDataInfo { FieldId = field, ItemId = printer.Id, Type = RenlazaType.Incident, StringValue = "rojo" });
                    db.SaveChanges();
                }

                // Searching All finds both cases, so each repository's field data is read; the
                // time condition >= 0 also matches both.
                Assert.Equal(new[] { monitor.Id, printer.Id }, items.Search(Condition("Fields.GetString(" + field + ")", FieldType.ShortText, "==", "rojo"), project, RenlazaType.Incident, null, RepositoryType.All).Select(x => x.Id).OrderBy(x => x));
                Assert.Equal(new[] { monitor.Id, printer.Id }, items.Search(Condition("Times.GetTime(" + time.Id + ")", FieldType.Numeric, ">=", "0"), project, RenlazaType.Incident, null, RepositoryType.All).Select(x => x.Id).OrderBy(x => x));
            }
        }

        [Fact]
        public void ExportIcs_HasTheEventOfTheOpenRecallWhoseDatesFallInTheRange()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                var (project, open, _) = suite.Project(RenlazaType.Recall, model);
                var items = suite.Container.Resolve<IItems>();
                // A recall whose start and end fall on the same morning, inside the exported
                // month.
                items.Add(new ItemInfo { Type = RenlazaType.Recall, Subject = "Llamar al proveedor", ProjectId = project, ModelId = model, StateId = open, AddDate1 = new DateTime(2027, 1, 4, 9, 0, 0), AddDate2 = new DateTime(2027, 1, 4, 10, 0, 0) });

                string ics = items.ExportIcs(project, new DateTime(2027, 1, 1), new DateTime(2027, 2, 1));

                // The output is expected in iCalendar form, with the subject as the event
                // description.
                Assert.Contains("BEGIN:VEVENT", ics);
                Assert.Contains("DESCRIPTION:Llamar al proveedor", ics);
            }
        }

        [Fact]
        public void Route_OfACaseTheUserHasOpened_HandsItToTheReplacement_WithTheManualRoutingAndTheReasonInItsHistory()
        {
            using (var suite = new Suite())
            {
                var (_, _, _, printer) = Cases(suite, Unique.Id());
                var items = suite.Container.Resolve<IItems>();
                // Added through this class's context, while the suite's container reads the same
                // database.
                var luis = context.Users.Add(new UserInfo { Name = "Luis", IsActive = true });
                context.SaveChanges();
                // The case is read once through GetObject before routing.
                items.GetObject(printer.Id);

                items.Route(new RoutingManualInfo { CaseId = printer.Id, CaseType = RenlazaType.Incident, UserInactive = suite.UserId, UserReplace = luis.Id, CauseId = 1, CauseName = "Vacaciones" });

                // The replacement becomes the responsible user, the routing is recorded, and a
                // note of the case mentions ReassignmentReason.
                Assert.Equal(luis.Id, items.GetObject(printer.Id).ResponsibleId);
                using (var db = new QUAMELIOContext())
                {
                    Assert.True(db.RoutingManuals.Any(x => x.CaseId == printer.Id && x.UserReplace == luis.Id));
                    Assert.True(db.HistoryOpenedNotes.Any(x => x.ItemId == printer.Id && x.ItemType == RenlazaType.Incident && x.Description.Contains("ReassignmentReason")));
                }
            }
        }

        /// <summary>
        /// "Monitor parpadea" (the signed-in user's, on the CI) and "Impresora atascada", open incidents of the model in a new
        /// project "Mesa", added through the suite's IItems.
        /// </summary>
        private static (int Project, int Closed, ItemInfo Monitor, ItemInfo Printer) Cases(Suite suite, int model, int? ci = null)
        {
            // Every call creates a new project with its own open and closed states for the model.
            var (project, open, closed) = suite.Project(RenlazaType.Incident, model);
            var items = suite.Container.Resolve<IItems>();
            var monitor = items.Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Monitor parpadea", ProjectId = project, ModelId = model, StateId = open, CustomerId = suite.UserId, CiId = ci });
            var printer = items.Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Impresora atascada", ProjectId = project, ModelId = model, StateId = open });
            return (project, closed, monitor, printer);
        }

        /// <summary>
        /// A single value condition, in the list form that Search and View accept.
        /// </summary>
        private static List<SearchCondition> Condition(string field, FieldType type, string op, string value) =>
            new List<SearchCondition> { new SearchCondition { ConditionType = SearchConditionType.Value, FieldType = type, FieldValue = field, OperatorValue = op, Value = value } };

        /// <summary>
        /// An open incident of this class's project and model.
        /// </summary>
        private ItemInfo NewItem()
        {
            return new ItemInfo { Type = RenlazaType.Incident, Subject = "Caso", ProjectId = projectId, ModelId = modelId, StateId = openState };
        }
    }
}
