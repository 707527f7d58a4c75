// Stand-in for the external web services behind ItemClient, ArticleClient and CIClient (IItemService, IArticleService,
// ICIService, one Update each): hosts the three contracts with BasicHttpBinding on 127.0.0.1 and records what it is sent.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using Renlaza.ASS.Web;
using Renlaza.CMDB.Web;
using Renlaza.QUAMELIO.Web;

namespace Renlaza.WebServices
{
    /// <summary>
    /// Inicia los servicios: http://127.0.0.1:{RENLAZA_WS_PORT o 10080}/ItemService, /ArticleService y /CIService; guarda lo
    /// recibido en la carpeta RENLAZA_WS_DIR (o /tmp/renlaza-ws).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Abre los tres servicios bajo una dirección base.
        /// </summary>
        /// <param name="baseAddress">Dirección base (p. ej. http://127.0.0.1:10080)</param>
        /// <param name="directory">Carpeta donde se guarda lo recibido</param>
        /// <returns>Los servicios abiertos</returns>
        public static List<ServiceHost> Start(string baseAddress, string directory)
        {
            Recorder.Directory = directory;
            var hosts = new List<ServiceHost>
            {
                Open(typeof(ItemService), typeof(IItemService), baseAddress + "/ItemService"),
                Open(typeof(ArticleService), typeof(IArticleService), baseAddress + "/ArticleService"),
                Open(typeof(CIService), typeof(ICIService), baseAddress + "/CIService")
            };
            return hosts;
        }

        private static ServiceHost Open(Type service, Type contract, string address)
        {
            var host = new ServiceHost(service, new Uri(address));
            host.AddServiceEndpoint(contract, new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        private static void Main()
        {
            var port = Environment.GetEnvironmentVariable("RENLAZA_WS_PORT") ?? "10080";
            var directory = Environment.GetEnvironmentVariable("RENLAZA_WS_DIR") ?? "/tmp/renlaza-ws";
            Start("http://127.0.0.1:" + port, directory);
            Console.WriteLine("Listening on http://127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
