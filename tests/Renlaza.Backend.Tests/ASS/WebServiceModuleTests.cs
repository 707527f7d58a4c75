/*
 * Runs the ASS WebServiceModule on calls queued through IWebService. Each test checks that the
 * article reached the service and that its queued call was removed from the database. The first
 * test reads what the article service saved as files; the second answers through BasicAuthService
 * to capture the credentials sent.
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
using Renlaza.ASS.Entities;
using Renlaza.ASS.Modules;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASS
{
    /// <summary>Needs the web services stand-in of tests/servers/webservices.sh (RENLAZA_WS_PORT, RENLAZA_WS_DIR).</summary>
    public class WebServiceModuleTests
    {
        [Fact]
        public void Run_SendsTheQueuedArticleUpdateToTheArticleService_AndDropsTheCall()
        {
            using (var suite = new Suite())
            {
                // A unique id, so that Single picks this test's article among the files earlier
                // runs left in the folder.
                int id = Unique.Id();
                suite.Container.Resolve<IWebService>().Add(new WebServiceInfo
                {
                    Url = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("RENLAZA_WS_PORT") ?? "10080") + "/ArticleService",
                    Type = RenlazaType.Article,
                    ItemId = id,
                    Value = "{\"Id\":" + id + ",\"Title\":\"VPN\"}"
                });

                new WebServiceModule().Run(new Dictionary<string, string> { { "scheduleId", "13" } });

                // Each file holds one article the service received, read back with
                // DataContractSerializer.
                var sent = new DirectoryInfo(Path.Combine(Environment.GetEnvironmentVariable("RENLAZA_WS_DIR") ?? "/tmp/renlaza-ws", "ArticleService")).GetFiles()
                    .Select(x => { using (var stream = x.OpenRead()) return (ArticleInfo)new DataContractSerializer(typeof(ArticleInfo)).ReadObject(stream); })
                    .Single(x => x.Id == id);
                Assert.Equal("VPN", sent.Title);
                // A separate context checks the database after Run: the row of the sent call must
                // be gone.
                using (var db = new BaseContext())
                {
                    Assert.False(db.WebServices.Any(x => x.ItemId == id));
                }
            }
        }

        [Fact]
        public void Run_SendsTheCallsUserAndPassword_ToAServiceThatAsksForThem()
        {
            using (var suite = new Suite())
            using (var service = new BasicAuthService("ArticleService"))
            {
                int id = Unique.Id();
                // The call carries a user name and password, which the module has to send as Basic
                // credentials when the service asks for them.
                suite.Container.Resolve<IWebService>().Add(new WebServiceInfo { Url = service.Url, Type = RenlazaType.Article, ItemId = id, Value = "{\"Id\":" + id + "}", UserName = "mesa", Paswword = "clave" });

                new WebServiceModule().Run(new Dictionary<string, string> { { "scheduleId", "13" } });

                // Waits at most five seconds for the first request before reading the credentials.
                Assert.True(service.Credentials.Wait(5000));
                Assert.Equal(("mesa", "clave"), service.Credentials.Result);
                using (var db = new BaseContext())
                {
                    Assert.False(db.WebServices.Any(x => x.ItemId == id));
                }
            }
        }
    }
}
