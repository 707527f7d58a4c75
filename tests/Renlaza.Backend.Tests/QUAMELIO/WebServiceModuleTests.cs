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
                var call = new WebServiceInfo
                {
                    Url = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("RENLAZA_WS_PORT") ?? "10080") + "/ItemService",
                    Type = RenlazaType.ItemOpened,
                    ItemId = id,
                    Value = "{\"Id\":" + id + ",\"Type\":1,\"Subject\":\"Sin red\"}"
                };
                suite.Container.Resolve<IWebService>().Add(call);

                new WebServiceModule().Run(new Dictionary<string, string> { { "scheduleId", "13" } });

                var sent = new DirectoryInfo(Path.Combine(Environment.GetEnvironmentVariable("RENLAZA_WS_DIR") ?? "/tmp/renlaza-ws", "ItemService")).GetFiles()
                    .Select(x => { using (var stream = x.OpenRead()) return (ItemInfo)new DataContractSerializer(typeof(ItemInfo)).ReadObject(stream); })
                    .Single(x => x.Id == id);
                Assert.Equal((RenlazaType.Incident, "Sin red", null), (sent.Type, sent.Subject, sent.Ci));
                using (var db = new BaseContext())
                {
                    Assert.False(db.WebServices.Any(x => x.ItemId == id));
                }
            }
        }
    }
}
