/*
 * Exercises the CI module against a real database context. Each test gets a fresh container built
 * from CMDBFactory and seeds a user, an open state, a final state, a category and a CI-to-CI
 * relation type. It then drives ICI and reads the context's tables directly to check snapshots,
 * notes and relation rows. The constructor installs the container as the ambient
 * ApplicationContext and sets a principal for the seeded user before resolving ICI, and Dispose
 * undoes both. The project id comes from Unique.Id and scopes each test's project-based lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.ASMS;
using Renlaza.CMDB.Business.Rules;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Factories;
using Renlaza.CMDB.Interfaces;
using PermissionAppInfo = Renlaza.Common.Entities.PermissionAppInfo;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Security;
using Renlaza.Common.Util;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.CMDB
{
    /// <summary>CI as the task service resolves it (ASMSFactory, CMDBFactory), on the test database.</summary>
    public class CITests : IDisposable
    {
        /// <summary>
        /// Saved so that Dispose can put back whatever ambient application instance was set before
        /// this test.
        /// </summary>
        private readonly ApplicationInstance previous = ApplicationContext.Instance;
        /// <summary>
        /// Every resolve in these tests comes from this container, including the baseline module.
        /// It is disposed after each test.
        /// </summary>
        private readonly IUnityContainer container = Registrations.Container(new CMDBFactory());
        private readonly CMDBContext context;
        private readonly ICI module;
        private readonly UserInfo user;
        /// <summary>
        /// Only project is initialized here. Open, closed, model and relation are readonly but get
        /// their values in the constructor, from the ids of the seeded rows.
        /// </summary>
        private readonly int open, closed, model, relation, project = Unique.Id();

        public CITests()
        {
            // Set before anything is resolved, so code that reads ApplicationContext.Instance
            // finds this test's container.
            ApplicationContext.Instance = new ApplicationInstance { ApplicationContainer = container };
            context = container.Resolve<CMDBContext>();
            user = new UserInfo { Name = "Ana", UserName = "ana" + project, IsActive = true };
            // The second state has Final = 1. Tests that move a CI into closed expect it to count
            // as closed (isClosed, FinalStatus) and as not active.
            var states = new[] { new StatusInfo { Name = "Operativo" }, new StatusInfo { Name = "Retirado", Final = 1 } };
            var category = new ModelInfo { Name = "Servidor", Type = RenlazaType.CI, IsActive = true };
            var type = new RelationTypeInfo { SourceName = "Depende de", TargetName = "Soporta", SourceType = RenlazaType.CI, TargetType = RenlazaType.CI };
            context.Users.Add(user);
            context.Status.AddRange(states);
            context.Models.Add(category);
            context.RelationTypes.Add(type);
            // One save covers all seed rows. Their Id values are read right after it, once the
            // save has filled them in.
            context.SaveChanges();
            (open, closed, model, relation) = (states[0].Id, states[1].Id, category.Id, type.Id);
            // The principal carries the seeded user's id and no permissions. One test below clears
            // it and expects AddCI to relate nothing.
            Thread.CurrentPrincipal = new RenlazaPrincipal(new RenlazaIdentity(user.Id, user.Name), new List<PermissionAppInfo>());

            // Resolved last, after the context, the seed rows and the principal are in place.
            module = container.Resolve<ICI>();
        }

        public void Dispose()
        {
            // xUnit creates and disposes this class once per test, so the principal, the container
            // and the ambient instance are undone after each test.
            Thread.CurrentPrincipal = null;
            container.Dispose();
            ApplicationContext.Instance = previous;
        }

        [Fact]
        public void Add_KeepsTheCIInItsProject_WithItsNamesCreationNoteAndSnapshot()
        {
            // Add takes the project as a separate argument. GetObject is expected to fill the
            // display names from the seeded state, category and responsible user rows.
            var ci = module.Add(New("srv-add"), project);

            var stored = module.GetObject(ci.Id);
            Assert.Equal(new[] { "srv-add", "Operativo", "Servidor", "Ana" }, new[] { stored.Name, stored.StateName, stored.CategoryName, stored.ResponsibleName });
            Assert.Equal(new[] { ci.Id }, module.ListbyProject(project).Select(x => x.Id));
            // A single Add is expected to leave exactly one snapshot row in CIsDW and one Creation
            // note.
            Assert.Single(context.CIsDW.Where(x => x.Id == ci.Id));
            Assert.Equal(NoteType.Creation, context.HistoryOpenedNotes.Single(x => x.ItemId == ci.Id && x.ItemType == RenlazaType.CI).Type);
        }

        [Fact]
        public void AddCI_RelatesParentAndChild_WithItsHistoricRow_AndDeleteCIUnrelates()
        {
            var parent = module.Add(New("srv-parent"), project);
            var child = module.Add(New("srv-child"), project);

            // One call is expected to make the pair visible from both ends and through the Rules
            // variants. It should also write a historic row that carries the relation type's
            // SourceName.
            module.AddCI(parent.Id, child.Id, relation);
            Assert.Equal(new[] { child.Id }, module.ListbyParent(parent.Id, relation).Select(x => x.Id));
            Assert.Equal(new[] { parent.Id }, module.ListbyChild(child.Id, relation).Select(x => x.Id));
            Assert.Equal(new[] { child.Id }, module.ListbyParentRules(parent.Id, relation).Select(x => x.Id));
            Assert.Equal(new[] { parent.Id }, module.ListbyChildRules(child.Id, relation).Select(x => x.Id));
            Assert.Equal("Depende de", context.CISelfDWs.Single(x => x.ParentId == parent.Id).SourceName);

            module.DeleteCI(parent.Id, child.Id, relation);
            Assert.Empty(module.ListbyParent(parent.Id, relation));
        }

        [Fact]
        public void RelatesToItemsEventsAndArticles_WithTheirHistoricRows_AndUnrelates()
        {
            // Plain ids stand for an item, an event and an article. No rows are created for them;
            // only the links are stored.
            int item = Unique.Id(), evt = Unique.Id(), article = Unique.Id();
            var ci = module.Add(New("srv-item"), project);
            module.AddItem(item, ci.Id, relation);
            module.AddEvent(evt, ci.Id, relation);
            module.AddArticle(article, ci.Id, relation);

            // The plain listing and the Rules listing may each return the CI, so Distinct reduces
            // the concatenation to a single id.
            Assert.Equal(new[] { ci.Id }, module.ListbyItem(item, relation).Concat(module.ListbyItemRules(item, relation)).Select(x => x.Id).Distinct());
            Assert.Equal(new[] { ci.Id }, module.ListbyEvent(evt, relation).Select(x => x.Id));
            Assert.Equal(new[] { ci.Id }, module.ListbyArticle(article, relation).Concat(module.ListbyArticleRules(article, relation)).Select(x => x.Id).Distinct());
            // Three link tables with one row each. Item and event links keep the other id in
            // ParentId, while article links keep it in ChildId.
            Assert.Equal(3, context.CIItemDWs.Count(x => x.ParentId == item) + context.EventCIDWs.Count(x => x.ParentId == evt) + context.ArticleCIDWs.Count(x => x.ChildId == article));

            module.DeleteItem(item, ci.Id, relation);
            module.DeleteEvent(evt, ci.Id, relation);
            module.DeleteArticle(article, ci.Id, relation);
            Assert.Empty(module.ListbyItem(item, relation).Concat(module.ListbyEvent(evt, relation)).Concat(module.ListbyArticle(article, relation)));
        }

        [Fact]
        public void AddCI_RelatesNothing_WithoutAKnownRelationTypeOrACurrentUser()
        {
            var parent = module.Add(New("srv-a"), project);
            var child = module.Add(New("srv-b"), project);

            // -relation matches none of the seeded relation types, so this call has nothing to
            // relate. The next call runs with no current principal.
            module.AddCI(parent.Id, child.Id, -relation);
            Thread.CurrentPrincipal = null;
            module.AddCI(parent.Id, child.Id, relation);

            Assert.Empty(context.CISelfOpeneds.Where(x => x.ParentId == parent.Id));
        }

        [Fact]
        public void ListbyParent_InTheClosedRepository_ReadsTheClosedRelations()
        {
            var parent = module.Add(New("srv-a"), project);
            var child = module.Add(New("srv-b"), project);
            // A closed relation is inserted straight into the closed table, without going through
            // the module.
            context.CISelfCloseds.Add(new CISelfClosedInfo { ParentId = parent.Id, ChildId = child.Id, TypeId = relation });
            context.SaveChanges();

            // The default repository reads only open relations, so nothing is found until
            // RepositoryType.Closed is passed.
            Assert.Empty(module.ListbyParent(parent.Id, relation));
            Assert.Equal(new[] { child.Id }, module.ListbyParent(parent.Id, relation, RepositoryType.Closed).Select(x => x.Id));
        }

        [Fact]
        public void RelatesToServicesSupportsProjectsAndUsers_AndUnrelates()
        {
            int service = Unique.Id(), support = Unique.Id(), other = Unique.Id();
            var ci = module.Add(New("srv-rel"), project);
            // AddService, AddSupport and AddProject take the CI first; AddUser takes the user
            // first.
            module.AddService(ci.Id, service);
            module.AddSupport(ci.Id, support);
            module.AddProject(ci.Id, other);
            module.AddUser(user.Id, ci.Id);

            Assert.Equal(new[] { ci.Id }, module.ListbyService(service).Select(x => x.Id));
            Assert.Equal(new[] { ci.Id }, module.ListbySupport(support).Select(x => x.Id));
            Assert.Equal(new[] { ci.Id }, module.ListbyProject(other).Select(x => x.Id));
            Assert.Equal(new[] { ci.Id }, module.ListbyUser(user.Id, project).Select(x => x.Id));
            // The SearchnoService and SearchnoSupport calls are expected to leave out CIs already
            // linked to the given service or support. After DeleteService, the CI shows up again.
            Assert.Empty(module.SearchnoService("srv", project, service));
            Assert.Empty(module.SearchnoSupport("srv", project, support));

            module.DeleteService(ci.Id, service);
            module.DeleteProject(ci.Id, other);
            module.DeleteUser(user.Id, ci.Id);
            Assert.Empty(module.ListbyService(service));
            Assert.Empty(module.ListbyProject(other));
            Assert.Empty(module.ListbyUser(user.Id, project));
            Assert.Single(module.SearchnoService("srv", project, service));
        }

        [Fact]
        public void AddAudit_ListsTheCIInTheAudit_AndHasAuditOnlyWhileTheAuditRuns()
        {
            var ci = module.Add(New("srv-audit"), project);
            // The dates bracket the current time by one day each way, so the audit is running when
            // hasAudit is asked.
            var audit = new AuditInfo { Name = "Inventario", InitialDate = DateTime.Now.AddDays(-1), FinalDate = DateTime.Now.AddDays(1) };
            context.Audits.Add(audit);
            context.SaveChanges();

            module.AddAudit(ci.Id, audit.Id);
            Assert.Equal(new[] { ci.Id }, module.ListbyAudit(audit.Id, RenlazaType.CI).Select(x => x.Id));
            Assert.True(module.hasAudit(ci.Id));

            module.DeleteAudit(ci.Id, audit.Id);
            Assert.False(module.hasAudit(ci.Id));
        }

        [Fact]
        public void ListGraph_FollowsTheRelationsDownwardsOrUpwards_ByTheSignOfTheRelationType()
        {
            var a = module.Add(New("srv-a"), project);
            var b = module.Add(New("srv-b"), project);
            var c = module.Add(New("srv-c"), project);
            // The edges are a to b and c to a. From a, the positive relation type follows children
            // (a, b) and its negation follows parents (a, c). The start node is included both
            // times.
            module.AddCI(a.Id, b.Id, relation);
            module.AddCI(c.Id, a.Id, relation);

            Assert.Equal(new[] { a.Id, b.Id }, module.ListGraphItems(new[] { a.Id }, new[] { relation }).Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(new[] { a.Id, c.Id }, module.ListGraphItems(new[] { a.Id }, new[] { -relation }).Select(x => x.Id).OrderBy(x => x));
            // Passing both signs yields both edges, in the order a>b then c>a, with CodIni the
            // parent and CodFin the child.
            Assert.Equal(new[] { $"{a.Id}>{b.Id}", $"{c.Id}>{a.Id}" }, module.ListGraphRelations(new[] { a.Id }, new[] { relation, -relation }).Select(x => $"{x.CodIni}>{x.CodFin}"));
        }

        [Fact]
        public void Update_NotesTheChanges_KeepsThePreviousState_AndEvaluatesTheRulesOfItsProjects()
        {
            var ci = module.Add(New("srv-old"), project);
            // A rule on the seeded category and this project whose Name value is the quoted
            // string. AlarmRule.Alerts is expected to list the CI once Update sets that name.
            var rule = AlarmRule.Add(model.ToString(), project, "Name", "\"srv-new\"");
            ci.Name = "srv-new";
            ci.StateId = closed;

            var updated = module.Update(ci);
            // Only the name and the state change. Moving to the final state also reports
            // FinalStatus and isClosed, and the state appears under StateName. The names are
            // sorted before comparing.
            Assert.Equal(new[] { "FinalStatus", "isClosed", "Name", "StateName" }, updated.Changes.Select(x => x.FieldName).OrderBy(x => x));
            // PreviousStateId keeps open, the state before the update, and Version goes from 1 at
            // Add to 2.
            Assert.Equal((open, 2), (updated.PreviousStateId.Value, updated.Version.Value));
            Assert.Equal(new[] { ci.Id }, AlarmRule.Alerts(rule));

            // A second Update with no changes adds no further Edition note but still writes a
            // snapshot. Add plus two updates gives 3 CIsDW rows.
            module.Update(updated);
            Assert.Single(context.HistoryOpenedNotes.Where(x => x.ItemId == ci.Id && x.ItemType == RenlazaType.CI && x.Type == NoteType.Edition));
            Assert.Equal(3, context.CIsDW.Count(x => x.Id == ci.Id));
        }

        [Fact]
        public void Delete_InAProjectOnlyTakesTheCIOutOfIt_ElseRemovesTheCIAndItsRelations()
        {
            var ci = module.Add(New("srv-del"), project);
            var other = module.Add(New("srv-other"), project);
            module.AddCI(other.Id, ci.Id, relation);
            module.AddUser(user.Id, ci.Id);

            // With a project, Delete only removes the membership, and GetObject still finds the
            // CI.
            module.Delete(ci.Id, project);
            Assert.DoesNotContain(ci.Id, module.ListbyProject(project).Select(x => x.Id));
            Assert.NotNull(module.GetObject(ci.Id));

            // Without a project, the CI goes along with its relation rows and user link rows.
            module.Delete(ci.Id);
            Assert.Null(module.GetbyName(RenlazaType.CI, "srv-del"));
            Assert.Empty(context.CISelfOpeneds.Where(x => x.ChildId == ci.Id));
            Assert.Empty(context.UserCIOpeneds.Where(x => x.CiId == ci.Id));
        }

        [Fact]
        public void Restore_ReturnsTheCIToItsLastBaseLine_ThroughTheBaseLineModule()
        {
            // The baseline module comes from the same container and changes the CI through its own
            // path.
            var baseLine = container.Resolve<IBaseLine>();
            var ci = module.Add(New("srv-v1"), project);
            baseLine.Add(ci.Id, RenlazaType.CI, "v1");
            ci.Name = "srv-v2";
            module.Update(ci);

            // RestoreLast is expected to bring back the name saved in baseline v1 and to write
            // exactly one RollBack note.
            baseLine.RestoreLast(ci.Id);

            Assert.Equal("srv-v1", module.GetObject(ci.Id).Name);
            Assert.Single(context.HistoryOpenedNotes.Where(x => x.ItemId == ci.Id && x.ItemType == RenlazaType.CI && x.Type == NoteType.RollBack));
        }

        [Fact]
        public void Restore_ReportsTheDifferences_AndReactivateRestoresOnlyAKnownHistoryRow()
        {
            var baseLine = container.Resolve<IBaseLine>();
            var ci = module.Add(New("srv-v1"), project);
            baseLine.Add(ci.Id, RenlazaType.CI, "v1");
            int baseLineId = baseLine.ListbyCI(ci.Id).Single().Id;
            ci.Name = "srv-v2";
            module.Update(ci);

            // GetbyBaseLine returns the baseline's history row, cast to CIHistoryInfo for Restore.
            // Restore reports Name going from the current srv-v2 to the baseline's srv-v1.
            var diferences = module.Restore((CIHistoryInfo)module.GetbyBaseLine(baseLineId, ci.Id), DateTime.Now);
            Assert.Equal(("Name", "srv-v2", "srv-v1"), diferences.Select(x => (x.FieldName, x.OldValue, x.NewValue)).Single());

            ci.Name = "srv-v3";
            module.Update(ci);
            // An id a million past the real one names no history row, so Reactivate returns false.
            // The real id then returns true and restores srv-v1 over srv-v3.
            Assert.False(module.Reactivate(ci.Id, baseLineId + 1000000));
            Assert.True(module.Reactivate(ci.Id, baseLineId));
            Assert.Equal("srv-v1", module.GetObject(ci.Id).Name);
        }

        [Fact]
        public void ReOpen_ReturnsAClosedCIToItsPreviousState_AndLeavesAnOpenOneAsItIs()
        {
            var ci = module.Add(New("srv-reopen"), project);
            // An open CI comes back from ReOpen with its state unchanged.
            Assert.Equal(open, module.ReOpen(ci.Id).StateId);
            ci.StateId = closed;
            module.Update(ci);

            // After the move to the final state, ReOpen is expected to return the CI to its
            // previous state, open.
            Assert.Equal(open, module.ReOpen(ci.Id).StateId);
            Assert.False(module.GetObject(ci.Id).isClosed);
        }

        [Fact]
        public void GetItemsActive_CountsTheCIsNotInAFinalState_OfTheProjectAndResponsible()
        {
            module.Add(New("srv-1"), project);
            var retired = module.Add(New("srv-2"), project);
            // One CI is moved to the final state, so only the other one counts as active.
            retired.StateId = closed;
            module.Update(retired);

            Assert.Equal(1, module.GetItemsActive(model, null, null, project, user.Id));
            // Same category and project, but a different responsible id, gives 0.
            Assert.Equal(0, module.GetItemsActive(model, null, null, project, user.Id + 1));
        }

        [Fact]
        public void ListSearchByUser_GivesThePageByName_AndTheTotalInMin()
        {
            foreach (var name in new[] { "srv-c", "srv-a", "srv-b" })
            {
                // Three CIs are linked to the user, added out of name order. srv-d, added below,
                // stays unlinked and is left out.
                module.AddUser(user.Id, module.Add(New(name), project).Id);
            }
            module.Add(New("srv-d"), project);

            // min is passed by reference. Sorted by name, the matches are srv-a, srv-b and srv-c.
            // With 1 and 2 the page holds only srv-b, and min comes back as 3, the number of
            // matches.
            int min = 1;
            var page = module.ListSearchByUser(new List<SearchCondition> { new SearchCondition { FieldValue = "Name", OperatorValue = "LIKE", Value = "srv" } }, project, user.Id, ref min, 2);
            Assert.Equal(new[] { "srv-b" }, page.Select(x => x.Name));
            Assert.Equal(3, min);
        }

        [Fact]
        public void Import_AddsTheNewCIsAndUpdatesTheKnownOnes_ByName()
        {
            // The names carry the project id, so the by-name lookups below, which take no project,
            // find this test's CIs.
            string known = "srv-known" + project, fresh = "srv-new" + project;
            module.Add(New(known), project);

            var workbook = new Workbook();
            var sheet = workbook.Worksheets.Add();
            // Row 0 is left empty, and data starts in row 1 with the name in column 0. Column 2
            // carries the responsible's user name for the new CI.
            sheet.Cells[1, 0].SetValue(known);
            sheet.Cells[2, 0].SetValue(fresh);
            sheet.Cells[2, 2].SetValue(user.UserName);
            var file = new MemoryStream();
            new XlsxFormatProvider().Export(workbook, file);
            // Rewound because Export leaves the stream at its end.
            file.Position = 0;

            module.Import(file, project);

            // The known name is updated in place, reaching version 2. The fresh one is added at
            // version 1, with its responsible resolved from the user name.
            Assert.Equal(2, module.GetbyName(RenlazaType.CI, known).Version);
            Assert.Equal((user.Id, 1), (module.GetbyName(RenlazaType.CI, fresh).ResponsibleId.Value, module.GetbyName(RenlazaType.CI, fresh).Version.Value));
        }

        [Fact]
        public void ListExport_WritesTheCIsOfTheProjectToAWorkbook()
        {
            module.Add(New("srv-export"), project);
            var file = new MemoryStream();

            module.ListExport(file, project);

            file.Position = 0;
            var sheet = new XlsxFormatProvider().Import(file).Worksheets[0];
            // The export puts the CI's name in row 1, column 1, not in column 0 as the import
            // reads it.
            Assert.Equal("srv-export", sheet.Cells[1, 1].GetValue().Value.RawValue);
        }

        [Fact]
        public void Hooks_ApproveRelateNoteAndSearch()
        {
            var ci = module.Add(New("srv-hooks"), project);
            // The approval and note dates lie ahead of now and increase in that order. The note's
            // snapshot is then expected to be the newest by ModifiedDate.
            var now = DateTime.Now.AddMinutes(1);

            // The hook implementations are resolved under the CI type's name, except ISearchable,
            // which is resolved under the CI class's full name.
            container.Resolve<IApprovable>(RenlazaType.CI.ToString()).Approve(ci.Id, closed, null, now, user.Id);
            Assert.Equal(closed, module.GetObject(ci.Id).StateId);

            var relationable = container.Resolve<IRelationable>(RenlazaType.CI.ToString()).GetRelationObject(ci.Id);
            Assert.Equal((ci.Id, RenlazaType.CI, "srv-hooks"), (relationable.Id, relationable.Type, relationable.Text));

            // Adding a note through IHistoriable is expected to write a snapshot carrying the
            // note's plain text.
            container.Resolve<IHistoriable>(RenlazaType.CI.ToString()).AddNote(new HistoryInfo { ItemId = ci.Id, UserId = user.Id, Date = now.AddMinutes(1), DescriptionNoHtml = "revisado" });
            Assert.Equal("revisado", context.CIsDW.Where(x => x.Id == ci.Id).OrderByDescending(x => x.ModifiedDate).First().Note);

            // Search values return ids as strings.
            Assert.Equal(new[] { ci.Id.ToString() }, container.Resolve<ISearchable>(typeof(CI).FullName).ListSearchValues("hooks", project, model, RenlazaType.Incident, "CiId").Select(x => x.Id));
        }

        private CIInfo New(string name)
        {
            return new CIInfo { Name = name, Type = RenlazaType.CI, StateId = open, CategoryId = model, ResponsibleId = user.Id };
        }
    }
}
