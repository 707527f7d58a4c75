// Part of the stand-in for the external web services (see Program.cs): the service behind ItemClient.
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Web;

namespace Renlaza.WebServices
{
    /// <summary>
    /// Servicio IItemService: guarda lo que recibe y responde que lo actualizó.
    /// </summary>
    public class ItemService : IItemService
    {
        /// <inheritdoc />
        public bool Update(ItemInfo item)
        {
            Recorder.Record("ItemService", item);
            return true;
        }
    }
}
