/*
 * Checks TaskContext.Run with a module that counts its Initialize calls and records each run's
 * scheduleId. After two runs there must be one initialization and both runs in order, the tenant
 * must come from ApplicationContext, and the module's container must be a child of the application
 * container.
 */
using System.Collections.Generic;
using Renlaza.Backend.Tests.ASMS;
using Renlaza.Common.Infraestructure;
using Xunit;

namespace Renlaza.Backend.Tests.Common
{
    public class TaskContextTests
    {
        private class CountingModule : TaskContext
        {
            public int Initialized;
            public List<string> Runs = new List<string>();

            protected override void Initialize() => Initialized++;

            /// <summary>
            /// Throws KeyNotFoundException if a run's parameters have no scheduleId.
            /// </summary>
            protected override void RunTask(Dictionary<string, string> parameters) => Runs.Add(parameters["scheduleId"]);
        }

        [Fact]
        public void Run_InitializesTheModuleOnce_AndRunsItWithEachRunsParameters_InAChildOfTheApplicationContainer()
        {
            // Instance is restored in the finally block, so a failed assertion does not leave
            // later tests with this test's container.
            var previous = ApplicationContext.Instance;
            var container = AsmsContainer.Create();
            ApplicationContext.Instance = new ApplicationInstance { ApplicationContainer = container, TenantId = "renlaza" };
            try
            {
                var module = new CountingModule();
                module.Run(new Dictionary<string, string> { { "scheduleId", "1" } });
                module.Run(new Dictionary<string, string> { { "scheduleId", "2" } });

                Assert.Equal(1, module.Initialized);
                Assert.Equal(new[] { "1", "2" }, module.Runs);
                Assert.Equal("renlaza", module.TenantId);
                // The module does not get the application container itself; it gets a child scope
                // of it.
                Assert.Same(container, module.Container.Parent);
            }
            finally
            {
                ApplicationContext.Instance = previous;
            }
        }
    }
}
