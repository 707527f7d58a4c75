/*
 * Checks that ListSearch returns only the active wizard while Search returns both, and that Delete
 * removes the wizard together with its tour rows. The module and the context come from the same
 * container. The tour link written through the context is checked again after the delete.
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
    public class WizardsTests
    {
        [Fact]
        public void Delete_RemovesTheWizardWithItsTourList_AndListSearchKeepsTheActiveOnes()
        {
            var container = Registrations.Container(new OBVEROFactory());
            var context = container.Resolve<BaseContext>();
            var module = container.Resolve<IWizards>();
            // The unique name lets both searches find only this test's two wizards.
            var name = "Asistente " + Unique.Id();
            var active = new WizardInfo { Name = name, Description = "activo", isActive = true };
            var inactive = new WizardInfo { Name = name, Description = "inactivo" };
            module.Add(active);
            module.Add(inactive);
            // A tour link is written straight to the context so that Delete has a row to remove.
            context.WizardTours.Add(new WizardTourInfo { WizardId = active.Id, TourId = Unique.Id(), Order = 1 });
            context.SaveChanges();

            Assert.Equal(new[] { active.Id }, module.ListSearch(name).Select(x => x.Id));
            Assert.Equal(2, module.Search(name).Count);

            module.Delete(active.Id);
            Assert.Null(module.GetObject(active.Id));
            Assert.False(context.WizardTours.Any(x => x.WizardId == active.Id));
        }
    }
}
