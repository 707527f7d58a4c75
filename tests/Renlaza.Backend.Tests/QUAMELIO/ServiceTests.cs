using System;
using System.IO;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.QUAMELIO.Business.Rules;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Xunit;


namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class ServiceTests
    {
        private static ServiceBagInfo Bag(int service, ServiceBagType type, double value, int startDays, int endDays, ServiceBagState state) =>
            new ServiceBagInfo { ServiceId = service, ItemType = RenlazaType.Incident, Type = type, Value = value, Remaining = value,
                StartDate = DateTime.Now.AddDays(startDays), EndDate = DateTime.Now.AddDays(endDays), State = state };

        [Fact]
        public void ProcessAcounting_ActivatesTheBagsInTheirPeriod_EndsTheExpired_AndLeavesWhatTheCasesDidNotUse()
        {
            int service = Unique.Id();
            using (var container = new RulesContainer())
            {
                var rules = container.Rules<Service>();
                var current = rules.AddBag(Bag(service, ServiceBagType.Cases, 10, -1, 1, ServiceBagState.Active));
                var expired = Bag(service, ServiceBagType.Cases, 5, -10, -1, ServiceBagState.Active);
                new ServiceBagDAO(container.Context).Add(expired);
                for (int i = 0; i < 3; i++)
                    rules.ReportAccounting(service, RenlazaType.Incident, 30, null, null, DateTime.Now.AddHours(-1));
                Assert.Null(rules.GetAccounting(service, RenlazaType.Incident).Count); // the new bag waits for the run

                rules.ProcessAcounting();

                var bags = rules.ListbyBags(service, RenlazaType.Incident);
                Assert.Equal(ServiceBagState.Active, bags.Single(x => x.Id == current.Id).State);
                Assert.Equal(7, bags.Single(x => x.Id == current.Id).Remaining);
                Assert.Equal(ServiceBagState.Before, bags.Single(x => x.Id == expired.Id).State);
                Assert.Equal(7, rules.GetAccounting(service, RenlazaType.Incident).Count);
            }
        }

        [Fact]
        public void ReportAccounting_DiscountsFromEachActiveBagItsOwnUnit()
        {
            int service = Unique.Id();
            using (var container = new RulesContainer())
            {
                var rules = container.Rules<Service>();
                rules.AddBag(Bag(service, ServiceBagType.Effort, 600, -1, 1, ServiceBagState.Before));
                rules.AddBag(Bag(service, ServiceBagType.Price, 1000, -1, 1, ServiceBagState.Before));
                rules.ProcessAcounting();

                rules.ReportAccounting(service, RenlazaType.Incident, 90, 40, 250, DateTime.Now);

                var accounting = rules.GetAccounting(service, RenlazaType.Incident);
                Assert.Equal(510, accounting.Effort);
                Assert.Equal(750, accounting.Price);
                Assert.Null(accounting.Cost);
                Assert.Null(accounting.Count);
            }
        }

        [Fact]
        public void Update_ToAFinalState_ArchivesTheService_AndReOpenBringsItBackWithANewId()
        {
            var seed = RulesContainer.Seed(RenlazaType.Service);
            using (var container = new RulesContainer())
            {
                container.Fake<IStatus>().Answer(nameof(IStatus.ListInitialbyProject), a => new[] { new StatusInfo { Id = seed.Initial } }.ToList());
                var category = container.Fake<ICategory>(named: false);
                var rules = container.Rules<Service>();
                var service = rules.Add(new ServiceInfo { Name = "Correo", ProjectId = seed.Project, AuthorId = seed.User, ModifierId = seed.User, ResponsibleId = seed.User });
                Assert.Equal(ServiceStage.Operation, service.Stage);
                Assert.Contains(rules.ListActive(seed.Project, (RenlazaType?)null), x => x.Id == service.Id);

                service.StateId = seed.Final;
                var closed = rules.Update(service);

                Assert.True(closed.isClosed);
                Assert.DoesNotContain(rules.List(seed.Project), x => x.Id == service.Id);
                Assert.Contains(rules.List(seed.Project, repository: RepositoryType.ClosedService), x => x.Id == service.Id);
                Assert.Equal(new object[] { service.Id }, category.CallsTo(nameof(ICategory.Close)).Single());

                var reopened = rules.ReOpen(service.Id);

                Assert.NotEqual(service.Id, reopened.Id);
                Assert.Equal(seed.Initial, reopened.StateId);
                Assert.Equal(new object[] { reopened.Id, service.Id }, category.CallsTo(nameof(ICategory.ReOpen)).Single());
                Assert.Contains(rules.List(seed.Project), x => x.Id == reopened.Id);
                Assert.DoesNotContain(rules.List(seed.Project, repository: RepositoryType.ClosedService), x => x.Id == service.Id);
            }
        }

        [Fact]
        public void AddFromTemplate_InAnotherProject_CreatesTheServiceWithTheTemplatesCategories_WithoutTheOldProjectsReferences()
        {
            var seed = RulesContainer.Seed(RenlazaType.Service);
            var other = RulesContainer.Seed(RenlazaType.Service);
            using (var container = new RulesContainer())
            {
                container.Fake<IStatus>().Answer(nameof(IStatus.ListInitialbyProject), a => new[] { new StatusInfo { Id = (int)a[1] == other.Project ? other.Initial : seed.Initial } }.ToList());
                byte[] saved = null;
                container.Fake<ITemplates>()
                    .Answer("Add", a => { saved = ((MemoryStream)a[2]).ToArray(); return 5; })
                    .Answer("Get", a => { ((Stream)a[1]).Write(saved, 0, saved.Length); return null; });
                var category = container.Fake<ICategory>(named: false)
                    .Answer(nameof(ICategory.ListAllbyService), a => new[] { new CategoryOpenedInfo { Id = 3, Name = "Buzón", Hierarchy = "Buzón" } }.Cast<CategoryInfo>().ToList());
                var rules = container.Rules<Service>();
                var service = rules.Add(new ServiceInfo { Name = "Correo", ProjectId = seed.Project, StateId = seed.Initial, AuthorId = seed.User, ModifierId = seed.User, ResponsibleId = seed.User });

                Assert.Equal(5, rules.SaveAsTemplate(service.Id, "Plantilla correo"));
                int id = rules.AddFromTemplate(5, "Correo 2", other.Project);

                var copy = rules.List(other.Project).Single(x => x.Id == id);
                Assert.Equal("Correo 2", copy.Name);
                var added = category.CallsTo(nameof(ICategory.Add)).Single();
                Assert.Equal("Buzón", ((System.Collections.Generic.List<CategoryInfo>)added[0]).Single().Name);
                Assert.Equal(id, added[1]);
                using (var context = new QUAMELIOContext())
                    Assert.Null(context.ServiceOpened.Single(x => x.Id == id).ResponsibleId);
            }
        }

        [Fact]
        public void EvaluateRules_PassesTheServiceWithItsAccountingToTheServiceRules()
        {
            var seed = RulesContainer.Seed(RenlazaType.Service);
            using (var container = new RulesContainer())
            {
                var rule = container.Fake<IRule>();
                var rules = container.Rules<Service>();
                var service = rules.Add(new ServiceInfo { Name = "Red", ProjectId = seed.Project, StateId = seed.Initial, AuthorId = seed.User, ModifierId = seed.User, ResponsibleId = seed.User });
                rules.AddBag(Bag(service.Id, ServiceBagType.Cases, 4, -1, 1, ServiceBagState.Before));
                rules.ProcessAcounting();
                rule.Calls.Clear();

                ((IEvaluable)rules).EvaluateRules(service.Id);

                var call = rule.CallsTo(nameof(IRule.Evaluate)).Single();
                Assert.Equal(RenlazaType.Service.ToString(), call[1]);
                Assert.Equal(4, ((ServiceInfo)call[0]).Accounting.GetCount((int)RenlazaType.Incident));
            }
        }
    }
}
