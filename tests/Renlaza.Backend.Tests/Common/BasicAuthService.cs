using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Renlaza.Backend.Tests.Common
{
    /// <summary>
    /// A web service on a free port of this machine that asks for HTTP Basic credentials and answers the Update of the parts'
    /// service contracts (IItemService, IArticleService, ICIService) with true.
    /// </summary>
    public sealed class BasicAuthService : IDisposable
    {
        private readonly HttpListener listener = new HttpListener { AuthenticationSchemes = AuthenticationSchemes.Basic };

        public BasicAuthService(string service)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/" + service + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            Credentials = listener.GetContextAsync().ContinueWith(x =>
            {
                var identity = (HttpListenerBasicIdentity)x.Result.User.Identity;
                byte[] answer = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><UpdateResponse xmlns=\"http://tempuri.org/\"><UpdateResult>true</UpdateResult></UpdateResponse></s:Body></s:Envelope>");
                x.Result.Response.ContentType = "text/xml; charset=utf-8";
                x.Result.Response.OutputStream.Write(answer, 0, answer.Length);
                x.Result.Response.Close();
                return (identity.Name, identity.Password);
            });
        }

        /// <summary>The service's address.</summary>
        public string Url { get; }

        /// <summary>The user name and password of the first call it answers.</summary>
        public Task<(string Name, string Password)> Credentials { get; }

        public void Dispose() => listener.Close();
    }
}
