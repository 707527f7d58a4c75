using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Renlaza.ASMS.Entities;
using Renlaza.ASS.Entities;
using Renlaza.ASS.Web;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Web;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Web;
using Xunit;

namespace Renlaza.Backend.Tests.Web
{
    /// <summary>The outbound clients against the stand-in of the external web services (stubs/WebServices, started by tests/servers/webservices.sh) on 127.0.0.1.</summary>
    public class ServiceClientsTests
    {
        private static readonly string Port = Environment.GetEnvironmentVariable("RENLAZA_WS_PORT") ?? "10080";
        private static readonly string Directory = Environment.GetEnvironmentVariable("RENLAZA_WS_DIR") ?? "/tmp/renlaza-ws";
        /// <summary>
        /// Each client gets this base address plus its service path, and that path name is also the
        /// subdirectory read back in Received.
        /// </summary>
        private readonly string address = "http://127.0.0.1:" + Port;

        [Fact]
        public void ItemClient_SendsTheCaseToTheItemService()
        {
            Assert.True(new ItemClient(address + "/ItemService").Update(new ItemInfo { Id = 7, Type = RenlazaType.Incident, Subject = "Impresora", Ci = new CIInfo { Type = RenlazaType.CI } }));
            var received = Received<ItemInfo>("ItemService");
            // A tuple comparison checks both fields in one assertion, so a failure shows both
            // values at once.
            Assert.Equal((7, "Impresora"), (received.Id, received.Subject));
        }

        [Fact]
        public void ArticleClient_SendsTheArticleToTheArticleService()
        {
            Assert.True(new ArticleClient(address + "/ArticleService").Update(new ArticleInfo { Id = 8, Title = "Reiniciar la impresora" }));
            var received = Received<ArticleInfo>("ArticleService");
            Assert.Equal((8, "Reiniciar la impresora"), (received.Id, received.Title));
        }

        [Fact]
        public void CIClient_SendsTheCIToTheCIService()
        {
            Assert.True(new CIClient(address + "/CIService").Update(new CIInfo { Id = 9, Type = RenlazaType.CI, Name = "srv-web" }));
            var received = Received<CIInfo>("CIService");
            Assert.Equal((9, "srv-web"), (received.Id, received.Name));
        }

        private T Received<T>(string service)
        {
            // Taking the file with the latest write time picks this call's output. An empty
            // directory makes Last throw, and a missing one makes GetFiles throw.
            var file = new DirectoryInfo(Path.Combine(Directory, service)).GetFiles().OrderBy(x => x.LastWriteTimeUtc).Last().FullName;
            using (var stream = File.OpenRead(file))
            {
                // The file is read back as T, so its XML must match T's data contract.
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
