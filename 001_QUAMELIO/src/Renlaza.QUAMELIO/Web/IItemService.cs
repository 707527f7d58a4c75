/*
 * WCF contract with a single operation, Update, which takes an ItemInfo and returns a bool.
 */
using System.ServiceModel;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Web
{
    [ServiceContract]
    public interface IItemService
    {
        /// <summary>
        /// Clients must send exactly this SOAP action for the call to reach Update.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/Update")]
        /// <summary>
        /// Actualiza el dato
        /// </summary>
        bool Update(ItemInfo item);
    }
}
