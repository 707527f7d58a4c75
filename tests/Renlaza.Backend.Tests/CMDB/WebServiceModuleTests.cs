/*
 * Runs the CMDB WebServiceModule on calls to the CI service, then checks what the service received
 * and that each sent call has left the queue. Calls come either straight from IWebService.Add or
 * from a NotifySource rule that fires when a CI is added in a matching state. The credentials test
 * answers through BasicAuthService instead. Received reads back each file the service saved as a
 * CIInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using Renlaza.CMDB.Modules;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.CMDB
{
    /// <summary>Needs the web services stand-in of tests/servers/webservices.sh (RENLAZA_WS_PORT, RENLAZA_WS_DIR).</summary>
    public class WebServiceModuleTests
    {
        [Fact]
        public void Run_SendsTheQueuedCIUpdateToTheCIService_AndDropsTheCall()
        {
            using (var suite = new Suite())
            {
                int id = Unique.Id();
                // Value is the CI's JSON. The module turns it into the CIInfo that reaches the
                // service, and the test checks it below by Id, Type and Name.
                suite.Container.Resolve<IWebService>().Add(new WebServiceInfo
                {
                    Url = Url,
                    Type = RenlazaType.ConfigurationItem,
                    ItemId = id,
                    Value = "{\"Id\":" + id + ",\"Type\":8,\"Name\":\"srv-web\"}"
                });

                new WebServiceModule().Run(new Dictionary<string, string> { { "scheduleId", "13" } });

                var sent = Received().Single(x => x.Id == id);
                Assert.Equal((RenlazaType.CI, "srv-web"), (sent.Type, sent.Name));
                using (var db = new BaseContext())
                {
                    Assert.False(db.WebServices.Any(x => x.ItemId == id));
                }
            }
        }

        [Fact]
        public void Run_SendsTheCallANotifySourceRuleQueuedForACI_AndDropsIt()
        {
            using (var suite = new Suite())
            {
                // Builds what the rule needs: a CI category, a project with an open state, and a
                // rule whose condition is StateId == that state, with a NotifySource action to the
                // CI service URL.
                int category = Suite.Model(RenlazaType.CI);
                string name = "srv-" + Unique.Id();
                var (project, open, _) = suite.Project(RenlazaType.CI);
                suite.Rule(RenlazaType.Ci, category, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.NotifySource, ("url", Url));
                // Adding the CI in the open state matches the rule, which queues the call that Run
                // then sends.
                var ci = suite.Container.Resolve<ICI>().Add(new CIInfo { Name = name, Type = RenlazaType.CI, StateId = open, CategoryId = category, ResponsibleId = suite.UserId }, project);

                new WebServiceModule().Run(new Dictionary<string, string> { { "scheduleId", "13" } });

                // The name is unique per run, so Single finds only this CI; its Id shows it is the
                // CI just added.
                Assert.Equal(ci.Id, Received().Single(x => x.Name == name).Id);
                using (var db = new BaseContext())
                {
                    // The queued call is found by its JSON value, since this test never learns its
                    // ItemId.
                    Assert.False(db.WebServices.Any(x => x.Value.Contains(name)));
                }
            }
        }

        [Fact]
        public void Run_SendsTheCallsUserAndPassword_ToAServiceThatAsksForThem()
        {
            using (var suite = new Suite())
            using (var service = new BasicAuthService("CIService"))
            {
                int id = Unique.Id();
                suite.Container.Resolve<IWebService>().Add(new WebServiceInfo { Url = service.Url, Type = RenlazaType.ConfigurationItem, ItemId = id, Value = "{\"Id\":" + id + ",\"Type\":8}", UserName = "mesa", Paswword = "clave" });

                new WebServiceModule().Run(new Dictionary<string, string> { { "scheduleId", "13" } });

                Assert.True(service.Credentials.Wait(5000));
                Assert.Equal(("mesa", "clave"), service.Credentials.Result);
                using (var db = new BaseContext())
                {
                    Assert.False(db.WebServices.Any(x => x.ItemId == id));
                }
            }
        }

        /// <summary>
        /// Takes the port from RENLAZA_WS_PORT, or 10080 when it is unset.
        /// </summary>
        private static string Url => "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("RENLAZA_WS_PORT") ?? "10080") + "/CIService";

        /// <summary>The CIs the CIService of the stand-in received.</summary>
        private static IEnumerable<CIInfo> Received() => new DirectoryInfo(Path.Combine(Environment.GetEnvironmentVariable("RENLAZA_WS_DIR") ?? "/tmp/renlaza-ws", "CIService")).GetFiles()
            .Select(x => { using (var stream = x.OpenRead()) return (CIInfo)new DataContractSerializer(typeof(CIInfo)).ReadObject(stream); });
    }
}
