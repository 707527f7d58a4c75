using System;
using System.IO;
using Renlaza.TaskService;
using Xunit;

namespace Renlaza.Backend.Tests.TaskService
{
    public class ProgramTests
    {
        [Fact]
        public void Once_RunsEachScheduledModuleOnce_AndFailsIfARunFails()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            int exit;
            try
            {
                exit = Program.Main(new[] { "--once" });
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Equal(1, exit);
            Assert.Contains("WebService takes mutex", output.ToString());
            Assert.Matches(@"Renlaza\.CMDB\.Modules\.WebServiceModule run 1: \w+", output.ToString());
            Assert.Matches(@"Renlaza\.Missing\.Module run 1: error: ", output.ToString());
        }
    }
}
