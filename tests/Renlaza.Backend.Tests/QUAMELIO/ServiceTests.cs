/*
 * Tests the service rules of IService against a container built from QUAMELIOFactory: bags and
 * their accounting, closing and reopening, templates, cloning and rule evaluation. Each test
 * instance installs its container as ApplicationContext.Instance in the constructor and restores
 * the previous instance in Dispose, so the container serves only that test. Tests needing a
 * project with states use Seed.Of, while Clone builds its data through Suite and its own
 * container.
 */
using System;
using System.IO;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.ASMS;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Infraestructure;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;


namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor, so this holds the instance that was
        /// current before the replacement.
        /// </summary>
        private readonly ApplicationInstance previous = ApplicationContext.Instance;
        private readonly IUnityContainer container = Registrations.Container(new QUAMELIOFactory());
        private readonly IService rules;

        public ServiceTests()
        {
            ApplicationContext.Instance = new ApplicationInstance { ApplicationContainer = container };
            rules = container.Resolve<IService>();
        }

        public void Dispose()
        {
            container.Dispose();
            ApplicationContext.Instance = previous;
        }

        /// <summary>
        /// Remaining starts equal to Value. The day offsets are relative to now, so -1 and 1 give a
        /// period from yesterday to tomorrow.
        /// </summary>
        private static ServiceBagInfo Bag(int service, ServiceBagType type, double value, int startDays, int endDays, ServiceBagState state) =>
            new ServiceBagInfo { ServiceId = service, ItemType = RenlazaType.Incident, Type = type, Value = value, Remaining = value,
                StartDate = DateTime.Now.AddDays(startDays), EndDate = DateTime.Now.AddDays(endDays), State = state };

        [Fact]
        public void ProcessAcounting_ActivatesTheBagsInTheirPeriod_EndsTheExpired_AndLeavesWhatTheCasesDidNotUse()
        {
            int service = Unique.Id();
            var current = rules.AddBag(Bag(service, ServiceBagType.Cases, 10, -1, 1, ServiceBagState.Active));
            var expired = Bag(service, ServiceBagType.Cases, 5, -10, -1, ServiceBagState.Active);
            // The expired bag goes straight through ServiceBagDAO rather than through AddBag.
            container.Resolve<ServiceBagDAO>().Add(expired);
            // Each report deducts one case from the Cases bag, so three reports leave 10 - 3 = 7.
            for (int i = 0; i < 3; i++)
                rules.ReportAccounting(service, RenlazaType.Incident, 30, null, null, DateTime.Now.AddHours(-1));
            Assert.Null(rules.GetAccounting(service, RenlazaType.Incident).Count); // the new bag waits for the run

            rules.ProcessAcounting();

            var bags = rules.ListbyBags(service, RenlazaType.Incident);
            Assert.Equal(ServiceBagState.Active, bags.Single(x => x.Id == current.Id).State);
            Assert.Equal(7, bags.Single(x => x.Id == current.Id).Remaining);
            // The run moves the bag whose period has ended to the Before state.
            Assert.Equal(ServiceBagState.Before, bags.Single(x => x.Id == expired.Id).State);
            // The count is the current bag's 7 alone; the expired bag's 5 is not added.
            Assert.Equal(7, rules.GetAccounting(service, RenlazaType.Incident).Count);
        }

        [Fact]
        public void ReportAccounting_DiscountsFromEachActiveBagItsOwnUnit()
        {
            int service = Unique.Id();
            // Both bags start in Before and become active only through ProcessAcounting, because
            // their period covers now.
            rules.AddBag(Bag(service, ServiceBagType.Effort, 600, -1, 1, ServiceBagState.Before));
            rules.AddBag(Bag(service, ServiceBagType.Price, 1000, -1, 1, ServiceBagState.Before));
            rules.ProcessAcounting();

            // Effort is 90, price is 250 and 40 fills the argument between them. This gives 600 -
            // 90 = 510 and 1000 - 250 = 750. Cost and Count remain null because no bag of those
            // units exists.
            rules.ReportAccounting(service, RenlazaType.Incident, 90, 40, 250, DateTime.Now);

            var accounting = rules.GetAccounting(service, RenlazaType.Incident);
            Assert.Equal(510, accounting.Effort);
            Assert.Equal(750, accounting.Price);
            Assert.Null(accounting.Cost);
            Assert.Null(accounting.Count);
        }

        [Fact]
        public void Update_ToAFinalState_ArchivesTheService_AndReOpenBringsItBackWithANewId()
        {
            var seed = Seed.Of(RenlazaType.Service);
            var categories = container.Resolve<ICategory>();
            // No StateId is given, yet the service is expected in the Operation stage.
            var service = rules.Add(new ServiceInfo { Name = "Correo", ProjectId = seed.Project, AuthorId = seed.User, ModifierId = seed.User, ResponsibleId = seed.User });
            categories.Add(new CategoryInfo { Name = "Buzón", ServiceId = service.Id });
            Assert.Equal(ServiceStage.Operation, service.Stage);
            // The null is cast so that the overload taking a type is chosen.
            Assert.Contains(rules.ListActive(seed.Project, (RenlazaType?)null), x => x.Id == service.Id);

            service.StateId = seed.Final;
            // Update returns the service marked closed once its state is the final one.
            var closed = rules.Update(service);

            Assert.True(closed.isClosed);
            Assert.DoesNotContain(rules.List(seed.Project), x => x.Id == service.Id);
            Assert.Contains(rules.List(seed.Project, repository: RepositoryType.ClosedService), x => x.Id == service.Id);
            // Once the service is closed, its categories appear only when listed with closed set
            // to true.
            Assert.Empty(categories.ListAllbyService(service.Id));
            Assert.Equal(new[] { "Buzón" }, categories.ListAllbyService(service.Id, closed: true).Select(x => x.Name));

            // ReOpen creates a new row under a new id in the initial state, brings the categories
            // back and removes the closed copy.
            var reopened = rules.ReOpen(service.Id);

            Assert.NotEqual(service.Id, reopened.Id);
            Assert.Equal(seed.Initial, reopened.StateId);
            Assert.Equal(new[] { "Buzón" }, categories.ListAllbyService(reopened.Id).Select(x => x.Name));
            Assert.Contains(rules.List(seed.Project), x => x.Id == reopened.Id);
            Assert.DoesNotContain(rules.List(seed.Project, repository: RepositoryType.ClosedService), x => x.Id == service.Id);
        }

        [Fact]
        public void AddFromTemplate_InAnotherProject_CreatesTheServiceWithTheTemplatesCategories_WithoutTheOldProjectsReferences()
        {
            var seed = Seed.Of(RenlazaType.Service);
            // A second seed gives another project with its own states, so the copy's state can be
            // told apart from the source's.
            var other = Seed.Of(RenlazaType.Service);
            var categories = container.Resolve<ICategory>();
            var service = rules.Add(new ServiceInfo { Name = "Correo", ProjectId = seed.Project, StateId = seed.Initial, AuthorId = seed.User, ModifierId = seed.User, ResponsibleId = seed.User });
            categories.Add(new CategoryInfo { Name = "Buzón", ServiceId = service.Id });

            int template = rules.SaveAsTemplate(service.Id, "Plantilla correo");
            // AddFromTemplate takes the template id, the new name and the target project, and
            // returns the new service's id.
            int id = rules.AddFromTemplate(template, "Correo 2", other.Project);

            var copy = rules.List(other.Project).Single(x => x.Id == id);
            // The copy takes the other project's initial state, not the source's.
            Assert.Equal(("Correo 2", other.Initial), (copy.Name, copy.StateId));
            Assert.Equal(new[] { "Buzón" }, categories.ListAllbyService(id).Select(x => x.Name));
            using (var context = new QUAMELIOContext())
                Assert.Null(context.ServiceOpened.Single(x => x.Id == id).ResponsibleId);
        }

        [Fact]
        public void Clone_CopiesTheServiceWithItsCategoriesAndTheirModels_AndTheScopeStillSaves()
        {
            using (var suite = new Suite())
            {
                var (project, open, _) = suite.Project(RenlazaType.Service);
                var services = suite.Container.Resolve<IService>();
                var categories = suite.Container.Resolve<ICategory>();
                var service = services.Add(new ServiceInfo { Name = "Correo", ProjectId = project, StateId = open });
                var category = new CategoryInfo { Name = "Buzón", ServiceId = service.Id };
                categories.Add(category);
                // The category is given an incident type with model 1, which the clone must copy
                // along with it.
                categories.AddType(new CategoryTypeInfo { CategoryId = category.Id, Type = RenlazaType.Incident, ModelId = 1 });

                int id = services.Clone(service.Id, "Correo 2", project);

                Assert.Equal("Correo 2", services.GetObject(id).Name);
                var copy = categories.ListAllbyService(id).Single();
                Assert.Equal("Buzón", copy.Name);
                Assert.Equal(new int?[] { 1 }, categories.ListTypes(copy.Id.Value).Select(x => x.ModelId));
                // The source category keeps its type as well, so Clone leaves it in place.
                Assert.Equal(new int?[] { 1 }, categories.ListTypes(category.Id.Value).Select(x => x.ModelId));
                // A nonzero id from AddBag on the clone shows that saving still works after
                // cloning.
                Assert.NotEqual(0, services.AddBag(Bag(id, ServiceBagType.Cases, 5, -1, 1, ServiceBagState.Active)).Id);
            }
        }

        [Fact]
        public void EvaluateRules_PassesTheServiceWithItsAccountingToTheServiceRules()
        {
            var seed = Seed.Of(RenlazaType.Service);
            // The alarm rule watches the incident-case count of the service's accounting against
            // the value "4".
            var rule = AlarmRule.Add(RenlazaType.Service.ToString(), seed.Project, "Accounting.GetCount(" + (int)RenlazaType.Incident + ")", "4");
            var service = rules.Add(new ServiceInfo { Name = "Red", ProjectId = seed.Project, StateId = seed.Initial, AuthorId = seed.User, ModifierId = seed.User, ResponsibleId = seed.User });
            rules.AddBag(Bag(service.Id, ServiceBagType.Cases, 4, -1, 1, ServiceBagState.Before));
            // Activating the 4-case bag makes the count 4, but no alert exists yet because the
            // rule is checked only on evaluation.
            rules.ProcessAcounting();
            Assert.Empty(AlarmRule.Alerts(rule));

            // The evaluator is resolved by the service type's name.
            container.Resolve<IEvaluable>(RenlazaType.Service.ToString()).EvaluateRules(service.Id);

            Assert.Equal(new[] { service.Id }, AlarmRule.Alerts(rule));
        }
    }
}
