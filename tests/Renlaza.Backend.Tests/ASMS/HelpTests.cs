/*
 * Drives the help-wizard module through one wizard with two tours and checks which page each step
 * returns and which tours are marked as seen. The constructor resolves the context and the IHelp
 * module from one container. It sets the thread principal to a fresh user id, so each test
 * instance runs under its own user. It then saves the wizard, the tours and two ordered links.
 * Each test calls StartWizard before the stepping, pausing and Goto calls, because those act on
 * the wizard the user is running.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.Common.Security;
using Renlaza.Common.Util;
using Renlaza.OBVERO.Factories;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class HelpTests
    {
        private readonly BaseContext context;
        private readonly IHelp module;
        /// <summary>
        /// The wizard and tours get their Ids on the first SaveChanges, and the tests read those
        /// Ids afterwards.
        /// </summary>
        private readonly WizardInfo wizard = new WizardInfo { Name = "Primeros pasos", isActive = true };
        private readonly TourInfo[] tours = { new TourInfo { Name = "Casos", Page = "cases.aspx" }, new TourInfo { Name = "Tableros", Page = "boards.aspx" } };

        public HelpTests()
        {
            var container = Registrations.Container(new OBVEROFactory());
            context = container.Resolve<BaseContext>();
            module = container.Resolve<IHelp>();
            var user = Unique.Id();
            Thread.CurrentPrincipal = new RenlazaPrincipal(new RenlazaIdentity(user, "ana"), new List<PermissionAppInfo>());
            context.Wizards.Add(wizard);
            context.Tours.AddRange(tours);
            // This save must come before the links are added, because the links need the generated
            // wizard and tour Ids.
            context.SaveChanges();
            // Order 1 makes the tour for cases.aspx the first one StartWizard opens.
            context.WizardTours.Add(new WizardTourInfo { WizardId = wizard.Id, TourId = tours[0].Id, Order = 1 });
            context.WizardTours.Add(new WizardTourInfo { WizardId = wizard.Id, TourId = tours[1].Id, Order = 2 });
            context.SaveChanges();
        }

        [Fact]
        public void TheWizardPlays_TourByTour_MarkingTheSeenOnes_UntilItEnds()
        {
            Assert.True(module.StartWizard(wizard.Id, out var page));
            Assert.Equal("cases.aspx", page);
            // The user's running-wizard record points at the first tour after the start.
            Assert.Equal(tours[0].Id, module.GetWizardbyUser().TourId);

            Assert.True(module.GotoNext(out page));
            Assert.Equal("boards.aspx", page);
            // After one step, only the first tour reads as seen; flags follow the tours' order.
            Assert.Equal(new[] { true, false }, module.ListToursbyUser(wizard.Id).Select(x => x.isActive));

            // Stepping past the last tour returns false and a null page, clears the user's wizard
            // record and marks both tours as seen.
            Assert.False(module.GotoNext(out page));
            Assert.Null(page);
            Assert.Null(module.GetWizardbyUser());
            Assert.Equal(new[] { true, true }, module.ListToursbyUser(wizard.Id).Select(x => x.isActive));
        }

        [Fact]
        public void PauseResumeAndGoto_WorkOnTheRunningWizard_AndStopEndsIt()
        {
            // Pausing before any wizard has been started fails.
            Assert.False(module.PauseWizard(out var page));
            module.StartWizard(wizard.Id, out page);

            Assert.True(module.PauseWizard(out page));
            Assert.False(module.GetWizardbyUser().isActive);
            Assert.True(module.ResumeWizard(out page));
            Assert.Equal("cases.aspx", page);
            Assert.True(module.GetWizardbyUser().isActive);

            // An id that is not one of the wizard's tours is refused.
            Assert.False(module.Goto(-1, out page));
            Assert.True(module.Goto(tours[1].Id, out page));
            Assert.Equal("boards.aspx", page);

            module.StopWizard();
            Assert.Null(module.GetWizardbyUser());
        }

        [Fact]
        public void StartWizard_Refuses_AWizardWithoutTours()
        {
            // This wizard has no WizardTour rows, so starting it has no page to give.
            var empty = new WizardInfo { Name = "Vacio", isActive = true };
            context.Wizards.Add(empty);
            context.SaveChanges();

            Assert.False(module.StartWizard(empty.Id, out var page));
            Assert.Null(page);
            Assert.Null(module.GetWizardbyUser());
        }
    }
}
