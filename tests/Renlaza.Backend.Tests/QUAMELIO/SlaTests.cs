/*
 * Exercises the ISla business rule against the database through containers built with
 * QUAMELIOFactory. Helpers save statuses, times and calendars through the context first, so their
 * ids exist before the rule refers to them. Unique.Id() gives each test its own project, service
 * or item ids, so queries filtered by them see only that test's rows. Several reads go through a
 * fresh container, so they check what was stored rather than objects held by the first context.
 * The tests cover adding, closing and reopening, approval, due notices, relations by item type,
 * client searches, templates with export and import, and name searches.
 */
using System;
using System.IO;
using System.Linq;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.QUAMELIO.Business.Rules;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class SlaTests
    {
        /// <summary>
        /// The final flag sets both the name and IsFinal, and Update archives an SLA moved into a
        /// final status. The id is filled in by SaveChanges.
        /// </summary>
        private static int NewStatus(QUAMELIOContext context, bool final)
        {
            var status = new StatusInfo { Name = final ? "Vencido" : "Vigente", Type = RenlazaType.SLA, IsFinal = final };
            context.Status.Add(status);
            context.SaveChanges();
            return status.Id;
        }

        /// <summary>A time of no contract type, so that no Add takes it.</summary>
        private static int NewTime(QUAMELIOContext context)
        {
            var time = new TimeInfo { Name = "Respuesta" };
            context.Times.Add(time);
            context.SaveChanges();
            return time.Id;
        }

        /// <summary>
        /// Each call saves a new calendar and a non-final status, but the SlaInfo comes back
        /// unsaved, so callers can change fields before Add.
        /// </summary>
        private static SlaInfo NewSlaInfo(QUAMELIOContext context, int projectId, string name = "Oro")
        {
            var calendar = new CalendarInfo { Name = "Laboral" };
            context.Calendars.Add(calendar);
            context.SaveChanges();
            return new SlaInfo { Name = name, ProjectId = projectId, ContractType = RenlazaType.SLA, StateId = NewStatus(context, false), CalendarId = calendar.Id };
        }

        [Fact]
        public void Add_GivesTheSlaTheTimesOfItsContractType_AndGetObjectReadsItWithItsNames()
        {
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var context = container.Resolve<QUAMELIOContext>();
                // Add copies the times whose contract type matches the SLA's into its opened
                // times, which is why the item's contract type is set to UC below.
                var time = new TimeInfo { Name = "Solución", ContractType = RenlazaType.UC, Target = 480 };
                context.Times.Add(time);
                context.SaveChanges();
                var item = NewSlaInfo(context, Unique.Id());
                item.ContractType = RenlazaType.UC;

                var added = container.Resolve<ISla>().Add(item);

                // Add sets the id on the object passed in, and the returned SLA carries the same
                // id.
                Assert.Equal(added.Id, item.Id);
                Assert.Contains(new TimeSlaOpenedDAO(context).ListbySLA(item.Id), x => x.TimeId == time.Id && x.Target == 480);
                // The names come from the stored state and calendar: the non-final status from
                // NewStatus and the calendar from NewSlaInfo.
                var read = Registrations.Container(new QUAMELIOFactory()).Resolve<ISla>().GetObject(item.Id);
                Assert.Equal(new[] { "Oro", "Vigente", "Laboral" }, new[] { read.Name, read.StateName, read.CalendarName });
            }
        }

        [Fact]
        public void Update_ToAFinalState_ArchivesTheSlaWithItsTimesAndMetrics_AndReOpenBringsThemBack()
        {
            int project = Unique.Id();
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var context = container.Resolve<QUAMELIOContext>();
                var rule = container.Resolve<ISla>();
                var item = rule.Add(NewSlaInfo(context, project));
                // This time has no contract type, so Add never copied it and AddTime attaches it
                // explicitly with a target of 60.
                int time = NewTime(context);
                rule.AddTime(new TimeSlaInfo { SlaId = item.Id, TimeId = time, Target = 60 });
                var metric = new MetricInfo { Name = "Disponibilidad" };
                context.Metrics.Add(metric);
                context.SaveChanges();
                // The metric limit is written straight through the DAO, so that the test can check
                // that it survives the close and reopen.
                new SlaMetricOpenedDAO(context).Add(new SlaMetricOpenedInfo { SlaId = item.Id, MetricId = metric.Id, Limit = 99 });
                // A second non-final status is created now so the reopened SLA has somewhere to
                // go.
                int open = NewStatus(context, false);

                item.StateId = NewStatus(context, true);
                // Moving to a final status closes the SLA. It leaves the default opened listing,
                // appears in the closed one, and its time row moves to the closed table with its
                // target of 60.
                var closed = rule.Update(item);

                Assert.True(closed.isClosed);
                Assert.Equal("Vencido", rule.GetObject(item.Id).StateName);
                Assert.Empty(rule.List(project));
                Assert.Equal(new[] { item.Id }, rule.List(project, repository: RepositoryType.Closed).Select(x => x.Id));
                Assert.Equal(60, new TimeSlaClosedDAO(context).ListbySLA(item.Id).Single(x => x.TimeId == time).Target);

                // ReOpen leaves the SLA in its final state, so it is given an open status and
                // updated again. After that the closed listing is empty and the time and metric
                // are back in the opened tables.
                var reopened = rule.ReOpen(item.Id);
                reopened.StateId = open;
                rule.Update(reopened);

                Assert.Empty(rule.List(project, repository: RepositoryType.Closed));
                Assert.Equal("Vigente", rule.GetObject(reopened.Id).StateName);
                Assert.Equal(60, new TimeSlaOpenedDAO(context).ListbySLA(reopened.Id).Single(x => x.TimeId == time).Target);
                Assert.Equal(99, new SlaMetricOpenedDAO(context).ListbySLA(reopened.Id).Single().Limit);
            }
        }

        [Fact]
        public void List_OfAllTheRepository_HasTheOpenAndTheClosedSlasWithTheirStateNames()
        {
            int project = Unique.Id();
            using (var suite = new Suite())
            {
                var context = suite.Container.Resolve<QUAMELIOContext>();
                var rule = suite.Container.Resolve<ISla>();
                rule.Add(NewSlaInfo(context, project));
                var silver = rule.Add(NewSlaInfo(context, project, "Plata"));
                silver.StateId = NewStatus(context, true);
                rule.Update(silver);

                // The All repository merges the opened and closed SLAs, each with the name of its
                // own state, in the order asserted.
                Assert.Equal(new[] { ("Oro", "Vigente"), ("Plata", "Vencido") }, rule.List(project, repository: RepositoryType.All).Select(x => (x.Name, x.StateName)));
            }
        }

        [Fact]
        public void Approve_MovesTheSlaToTheState_KeepingThePreviousOne()
        {
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var context = container.Resolve<QUAMELIOContext>();
                var rule = container.Resolve<ISla>();
                var item = NewSlaInfo(context, Unique.Id());
                // The previous state is read after Add, from the status NewSlaInfo gave the item.
                int id = rule.Add(item).Id, previous = item.StateId.Value, next = NewStatus(context, false);

                // The approver is resolved under the name of the Sla type, and the last argument
                // ends up as the SLA's ModifierId.
                container.Resolve<IApprovable>(RenlazaType.Sla.ToString()).Approve(id, next, null, new DateTime(2024, 5, 2), 7);

                var read = Registrations.Container(new QUAMELIOFactory()).Resolve<ISla>().GetObject(id);
                // Approval records the new state, keeps the old one as PreviousStateId and stores
                // the modifier.
                Assert.Equal(new int?[] { next, previous, 7 }, new[] { read.StateId, read.PreviousStateId, read.ModifierId });
            }
        }

        [Fact]
        public void ListPending_GivesTheSlasWhoseNoticeIsDue_UntilUpdateBasicMarksItSent()
        {
            // A fixed instant keeps the due dates independent of the clock.
            var now = new DateTime(2030, 1, 10);
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var context = container.Resolve<QUAMELIOContext>();
                var rule = container.Resolve<ISla>();
                // This finish date is 3 days away with a 5-day limit, so the notice is due.
                var due = NewSlaInfo(context, Unique.Id(), "Vence");
                due.FinishHasAlarm = true;
                due.FinishDate = now.AddDays(3);
                due.FinishLimitDays = 5;
                // This review date is 10 days away, more than its 5-day limit, so it is not due
                // yet.
                var later = NewSlaInfo(context, due.ProjectId.Value, "Después");
                later.ReviewHasAlarm = true;
                later.ReviewDate = now.AddDays(10);
                later.ReviewLimitDays = 5;
                rule.Add(due);
                rule.Add(later);

                // ListPending covers every project, so the result is narrowed to this test's
                // project before its names are compared.
                var pending = rule.ListPending(now).Where(x => x.ProjectId == due.ProjectId).ToList();
                Assert.Equal(new[] { "Vence" }, pending.Select(x => x.Name));

                // Setting the finish flag and saving with UpdateBasic marks the notice sent; the
                // fresh container then confirms the flag was stored.
                pending[0].FinishScheduleFlag = true;
                rule.UpdateBasic(pending[0]);
                Assert.DoesNotContain(Registrations.Container(new QUAMELIOFactory()).Resolve<ISla>().ListPending(now), x => x.Id == due.Id);
            }
        }

        [Fact]
        public void Relations_GoToTheTableOfTheItemType_AndGetbyServiceandItemGivesTheirSla()
        {
            // The ids need no matching rows: relations are stored by item type, so one service and
            // item pair can hold a relation of each type.
            int service = Unique.Id(), item = Unique.Id();
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var rule = container.Resolve<ISla>();
                // AddRelation takes the SLA id, then the item and the service. The five types get
                // SLA ids 1 to 5.
                rule.AddRelation(1, item, service, RenlazaType.Client);
                rule.AddRelation(2, item, service, RenlazaType.Company);
                rule.AddRelation(3, item, service, RenlazaType.ConfigurationItem);
                rule.AddRelation(4, item, service, RenlazaType.Area);
                rule.AddRelation(5, item, service, RenlazaType.ProviderArea);
                // The Area relation is replaced, so its SLA changes from 4 to 6.
                rule.UpdateRelation(6, item, service, RenlazaType.Area);
                // DeleteRelation takes the service before the item, the reverse of AddRelation.
                rule.DeleteRelation(service, item, RenlazaType.Company);

                // The deleted Company relation yields null, hence the null-conditional, while
                // every other type keeps its own SLA id.
                Assert.Equal(new int?[] { 1, null, 3, 6, 5 },
                    new[] { RenlazaType.Client, RenlazaType.Company, RenlazaType.ConfigurationItem, RenlazaType.Area, RenlazaType.ProviderArea }
                        .Select(type => rule.GetbyServiceandItem(service, item, type)?.SlaId));
            }
        }

        [Fact]
        public void ListRelations_JoinTheNamesOfServiceItemAndSla_AndDeleteClearsTheSlaFromThem()
        {
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var context = container.Resolve<QUAMELIOContext>();
                var rule = container.Resolve<ISla>();
                var sla = rule.Add(NewSlaInfo(context, Unique.Id()));
                var service = new ServiceOpenedInfo { Name = "Correo", ProjectId = sla.ProjectId.Value };
                var company = new CompanyInfo { Name = "Acme" };
                context.ServiceOpened.Add(service);
                context.Companies.Add(company);
                context.SaveChanges();
                rule.AddRelation(sla.Id, company.Id, service.Id, RenlazaType.Company);

                // A relation row comes back with the names of its SLA, service and item joined in.
                var relation = rule.ListRelationbySLA(sla.Id).Single();
                Assert.Equal(new[] { "Oro", "Correo", "Acme" }, new[] { relation.SlaName, relation.ServiceName, relation.ItemName });
                // Looking up by item and type within the SLA's project gives the service the
                // company is tied to.
                Assert.Equal(new[] { service.Id }, rule.ListRelationbyItem(company.Id, RenlazaType.Company, sla.ProjectId).Select(x => x.ServiceId));

                // Delete removes the SLA and its opened times, but the relation row stays with its
                // SlaId cleared, which is why the next asserts read SlaId without a null check.
                rule.Delete(sla.Id);

                Assert.Null(rule.GetObject(sla.Id));
                Assert.Null(rule.GetbyServiceandItem(service.Id, company.Id, RenlazaType.Company).SlaId);
                Assert.Empty(new TimeSlaOpenedDAO(context).ListbySLA(sla.Id));
            }
        }

        [Fact]
        public void Searches_FindTheClientsOfTheProjectWithAndWithoutTheService()
        {
            int project = Unique.Id();
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var context = container.Resolve<QUAMELIOContext>();
                var rule = container.Resolve<ISla>();
                var service = new ServiceOpenedInfo { Name = "Correo", ProjectId = project };
                // "acme" occurs only in the e-mail, and the padded " ana " still matches, so both
                // searches look past the name alone.
                var client = new UserInfo { Name = "Ana Pérez", UserName = "ana", Email = "ana@acme.com", IsActive = true };
                context.ServiceOpened.Add(service);
                context.Users.Add(client);
                context.SaveChanges();
                // The project-user row of type Client is what makes the user a client of the
                // project.
                context.ProjectUsers.Add(new ProjectUserInfo { UserId = client.Id, ProjectId = project, Type = RenlazaType.Client });
                context.SaveChanges();

                // SearchItemnoService lists the project's clients that are not yet tied to the
                // service.
                Assert.Equal(new[] { client.Id }, rule.SearchItemnoService(" ana ", project, service.Id, RenlazaType.Client).Select(x => x.ItemId));
                // A relation with no SLA still ties the client to the service, moving it from one
                // search result to the other.
                rule.AddRelation(null, client.Id, service.Id, RenlazaType.Client);

                Assert.Empty(rule.SearchItemnoService("ana", project, service.Id, RenlazaType.Client));
                Assert.Equal(new[] { "Ana Pérez" }, rule.SearchItembyService("acme", project, service.Id, RenlazaType.Client).Select(x => x.ItemName));
            }
        }

        [Fact]
        public void Templates_CopyTheSlaWithItsTimes_AndExportImportRoundTrips()
        {
            // Copies and the import go to this project, which is not the source SLA's project, so
            // ListbyProject sees only those two.
            int project = Unique.Id();
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var context = container.Resolve<QUAMELIOContext>();
                var rule = container.Resolve<ISla>();
                var sla = rule.Add(NewSlaInfo(context, Unique.Id()));
                int time = NewTime(context);
                rule.AddTime(new TimeSlaInfo { SlaId = sla.Id, TimeId = time, Target = 30 });

                // SaveAsTemplate returns the id of a template SLA that belongs to no project.
                int template = rule.SaveAsTemplate(sla.Id, "Plantilla Oro");
                int copy = rule.AddFromTemplate(template, "Oro 2", project);
                // Export writes into the stream, which must be rewound before Import reads it.
                var stream = new MemoryStream();
                rule.Export(sla.Id, stream);
                stream.Position = 0;
                rule.Import("Importado", project, stream);

                Assert.Null(rule.GetObject(template).ProjectId);
                // The names are sorted so the check does not depend on the order of the list.
                Assert.Equal(new[] { "Importado", "Oro 2" }, rule.ListbyProject(project, RenlazaType.SLA).Select(x => x.Name).OrderBy(x => x));
                // The copy made from the template keeps the attached time with its target of 30.
                Assert.Equal(30, new TimeSlaOpenedDAO(context).ListbySLA(copy).Single(x => x.TimeId == time).Target);
            }
        }

        [Fact]
        public void SearchbyProject_PutsNamesStartingWithTheFilterFirst_AndSearchValuesPickTheContractByField()
        {
            int project = Unique.Id();
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var context = container.Resolve<QUAMELIOContext>();
                var rule = container.Resolve<ISla>();
                rule.Add(NewSlaInfo(context, project, "Soporte oro"));
                rule.Add(NewSlaInfo(context, project, "Oro"));
                var ola = NewSlaInfo(context, project, "Oro interno");
                ola.ContractType = RenlazaType.OLA;
                rule.Add(ola);

                // The match ignores case. Names starting with the filter come first. The OLA is
                // left out because only SLA contracts are asked for.
                Assert.Equal(new[] { "Oro", "Soporte oro" }, rule.SearchbyProject("oro", project, RenlazaType.SLA).Select(x => x.Name));
                // The searchable is resolved by the Sla type's full name. The field name picks the
                // contract type: OlaId gives the one OLA and SlaId the two SLAs.
                Assert.Equal(new[] { "Oro interno" }, container.Resolve<ISearchable>(typeof(Sla).FullName).ListSearchValues("oro", project, 0, RenlazaType.Incident, "OlaId").Select(x => x.Name));
                Assert.Equal(2, container.Resolve<ISearchable>(typeof(Sla).FullName).ListSearchValues("oro", project, 0, RenlazaType.Incident, "SlaId").Count);
            }
        }
    }
}
