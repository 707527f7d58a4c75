// Part of the stand-in for the external web services (see Program.cs): the service behind CIClient.
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Web;

namespace Renlaza.WebServices
{
    /// <summary>
    /// Servicio ICIService: guarda lo que recibe y responde que lo actualizó.
    /// </summary>
    public class CIService : ICIService
    {
        /// <inheritdoc />
        public bool Update(CIInfo item)
        {
            Recorder.Record("CIService", item);
            return true;
        }
    }
}
