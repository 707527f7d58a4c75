/*
 * Tests tours, their steps and their places in wizards. The constructor builds one container from
 * the OBVERO factory and keeps its BaseContext and ITours. xUnit creates a new instance of the
 * class for each test, so each test gets its own container. Wizards are written straight through
 * the context, while tours go through the module by way of the Tour helper.
 */
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.OBVERO.Factories;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class ToursTests
    {
        private readonly BaseContext context;
        private readonly ITours module;

        public ToursTests()
        {
            var container = Registrations.Container(new OBVEROFactory());
            context = container.Resolve<BaseContext>();
            module = container.Resolve<ITours>();
        }

        [Fact]
        public void AddStepAndAddWizard_AppendAtTheEnd_AndUpdateOrderReorders()
        {
            var wizard = new WizardInfo { Name = "Inicio", isActive = true };
            context.Wizards.Add(wizard);
            // The wizard is saved first, so that its Id exists before tours are placed in it.
            context.SaveChanges();
            var first = Tour("Casos");
            var second = Tour("Tableros");
            module.AddWizard(wizard.Id, first.Id);
            module.AddWizard(wizard.Id, second.Id);
            module.AddStep(new TourStepInfo { TourId = first.Id, Name = "Nuevo" });
            module.AddStep(new TourStepInfo { TourId = first.Id, Name = "Guardar" });

            Assert.Equal(new[] { "Nuevo", "Guardar" }, module.ListStepByTour(first.Id).Select(x => x.Name));
            // Steps are numbered 1 and 2 in the order they were added.
            Assert.Equal(new int?[] { 1, 2 }, module.ListStepByTour(first.Id).Select(x => x.Order));
            Assert.Equal(new[] { first.Id, second.Id }, module.ListbyWizard(wizard.Id).Select(x => x.Id));

            // Moving the first tour to order 3 puts it after the second tour.
            module.UpdateOrder(wizard.Id, first.Id, 3);
            Assert.Equal(new[] { second.Id, first.Id }, module.ListbyWizard(wizard.Id).Select(x => x.Id));
            // The large offset gives a wizard id the tour is not placed in, so the search for
            // "tour" can find it.
            Assert.Equal(new[] { first.Id }, module.SearchnoWizard("tour", wizard.Id + 1000000).Where(x => x.Id == first.Id).Select(x => x.Id));
            // For the wizard that already holds the tour, the search leaves the tour out.
            Assert.DoesNotContain(module.SearchnoWizard("tour", wizard.Id), x => x.Id == first.Id);
        }

        [Fact]
        public void Delete_RemovesTheTourWithItsStepsAndWizardPlaces()
        {
            var wizard = new WizardInfo { Name = "Borrado", isActive = true };
            context.Wizards.Add(wizard);
            context.SaveChanges();
            var tour = Tour("Borrar");
            module.AddWizard(wizard.Id, tour.Id);
            module.AddStep(new TourStepInfo { TourId = tour.Id, Name = "Paso" });

            // Deleting the tour is expected to take its steps and its wizard place with it.
            module.Delete(tour.Id);

            Assert.Null(module.GetObject(tour.Id));
            Assert.Empty(module.ListStepByTour(tour.Id));
            Assert.Empty(module.ListbyWizard(wizard.Id));
        }

        private TourInfo Tour(string name)
        {
            // The page is the lower-cased name plus ".aspx", e.g. "Casos" gives "casos.aspx".
            var tour = new TourInfo { Name = name, Description = "Tour " + name, isActive = true, Page = name.ToLower() + ".aspx" };
            module.Add(tour);
            return tour;
        }
    }
}
