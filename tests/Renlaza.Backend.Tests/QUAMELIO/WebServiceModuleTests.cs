/*
 * Runs the QUAMELIO WebServiceModule on case calls for the item service. The three tests cover a
 * call queued directly, one queued by a NotifySource rule when a case is added in its project's
 * open state, and one sent to BasicAuthService to check the credentials. Each test also checks
 * that the call's row is removed after sending. Received reads back every case the service saved.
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
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.QUAMELIO.Modules;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    /// <summary>Needs the web services stand-in of tests/servers/webservices.sh (RENLAZA_WS_PORT, RENLAZA_WS_DIR).</summary>
    public class WebServiceModuleTests
    {
        [Fact]
        public void Run_SendsTheQueuedCaseUpdateWithoutItsEmptyCIToTheItemService_AndDropsTheCall()
        {
            using (var suite = new Suite())
            {
                int id = Unique.Id();
                // The JSON has no CI field, and the assertion below expects the Ci of the sent
                // case to be null.
                var call = new WebServiceInfo
                {
                    Url = Url,
                    Type = RenlazaType.ItemOpened,
                    ItemId = id,
                    Value = "{\"Id\":" + id + ",\"Type\":1,\"Subject\":\"Sin red\"}"
                };
                suite.Container.Resolve<IWebService>().Add(call);

                new WebServiceModule().Run(new Dictionary<string, string> { { "scheduleId", "13" } });

                var sent = Received().Single(x => x.Id == id);
                Assert.Equal((RenlazaType.Incident, "Sin red", null), (sent.Type, sent.Subject, sent.Ci));
                using (var db = new BaseContext())
                {
                    Assert.False(db.WebServices.Any(x => x.ItemId == id));
                }
            }
        }

        [Fact]
        public void Run_SendsTheCallANotifySourceRuleQueuedForACase_AndDropsIt()
        {
            using (var suite = new Suite())
            {
                // The model is only a unique number here; no model row is created. It ties the
                // states, the rule and the case together.
                int model = Unique.Id();
                string subject = "Sin red " + model;
                // Open is the project's initial state for incidents of this model. The rule's
                // condition compares StateId against it.
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                suite.Rule(RenlazaType.Incident, model, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.NotifySource, ("url", Url));
                // A case added in the open state matches the rule, which queues the notification
                // that Run sends.
                var item = suite.Container.Resolve<IItems>().Add(new ItemInfo { Type = RenlazaType.Incident, Subject = subject, ProjectId = project, ModelId = model, StateId = open });

                new WebServiceModule().Run(new Dictionary<string, string> { { "scheduleId", "13" } });

                // The subject carries the model id, so Single matches only this case, and its Id
                // must be the Id of the added case.
                Assert.Equal(item.Id, Received().Single(x => x.Subject == subject).Id);
                using (var db = new BaseContext())
                {
                    // The call is found by the subject in its JSON, since the queued call's ItemId
                    // is never read.
                    Assert.False(db.WebServices.Any(x => x.Value.Contains(subject)));
                }
            }
        }

        [Fact]
        public void Run_SendsTheCallsUserAndPassword_ToAServiceThatAsksForThem()
        {
            using (var suite = new Suite())
            using (var service = new BasicAuthService("ItemService"))
            {
                int id = Unique.Id();
                // The service must see the user name and password on this call as Basic
                // authentication.
                suite.Container.Resolve<IWebService>().Add(new WebServiceInfo { Url = service.Url, Type = RenlazaType.ItemOpened, ItemId = id, Value = "{\"Id\":" + id + ",\"Type\":1}", UserName = "mesa", Paswword = "clave" });

                new WebServiceModule().Run(new Dictionary<string, string> { { "scheduleId", "13" } });

                // Waits up to five seconds for the service's first request.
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
        private static string Url => "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("RENLAZA_WS_PORT") ?? "10080") + "/ItemService";

        /// <summary>The cases the ItemService of the stand-in received.</summary>
        private static IEnumerable<ItemInfo> Received() => new DirectoryInfo(Path.Combine(Environment.GetEnvironmentVariable("RENLAZA_WS_DIR") ?? "/tmp/renlaza-ws", "ItemService")).GetFiles()
            .Select(x => { using (var stream = x.OpenRead()) return (ItemInfo)new DataContractSerializer(typeof(ItemInfo)).ReadObject(stream); });
    }
}
