/*
 * Forwards an item carried as JSON in a web service action to the SOAP client at the action's URL,
 * but only when the action's type is one that GetTypes lists. The JSON in item.Value is
 * deserialized to ItemInfo and empty related records are dropped. Basic credentials are attached
 * when both user name and password are set, and the item is then sent with Update. Any other type
 * is skipped without error.
 */
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Web;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Modules;
using System.Collections.Generic;
using System.ServiceModel;
using System.Web.Script.Serialization;


namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Modulo de ServiceDesk de servicios web
    /// </summary>
    public class WebServiceModule : ASMS.Modules.WebServiceModule
    {
        /// <summary>
        /// Metodo encargado de invocar un servicio web
        /// </summary>
        /// <param name="item">Entidad con los datos del webservice</param>
        public override void InvokeWebService(WebServiceInfo item)
        {
            if (GetTypes().Contains(item.Type))
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                ItemInfo value = (ItemInfo)ser.Deserialize(item.Value, typeof(ItemInfo));

                // A customer, company or CI whose Id is 0 is sent as null rather than as an object
                // that points to no record; the same check repeats for each of the three.
                if (value.Customer != null && value.Customer.Id == 0)
                {
                    value.Customer = null;
                }

                if (value.Company != null && value.Company.Id == 0)
                {
                    value.Company = null;
                }

                if (value.Ci != null && value.Ci.Id == 0)
                {
                    value.Ci = null;
                }

                ItemClient client = new ItemClient(item.Url);
                // Credentials are applied only when both values are non-empty. The cast throws
                // InvalidCastException if the client's binding is not a BasicHttpBinding.
                if (!string.IsNullOrEmpty(item.UserName) && !string.IsNullOrEmpty(item.Paswword))
                {
                    ((BasicHttpBinding)client.Endpoint.Binding).Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                    ((BasicHttpBinding)client.Endpoint.Binding).Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                    client.ClientCredentials.UserName.UserName = item.UserName;
                    client.ClientCredentials.UserName.Password = item.Paswword;
                }
                client.Update(value);
            }
        }

        /// <summary>
        /// Metodo encargado de retornar el listado de tipos permitidos
        /// </summary>
        /// <returns>listado de tipos configurados</returns>
        public override List<RenlazaType> GetTypes()
        {
            // A new list is built on each call, so a caller that changes the returned list does
            // not change the allowed set.
            return new List<RenlazaType>()
            {
                RenlazaType.ItemOpened,
                RenlazaType.Email,
                RenlazaType.MailBox,
                RenlazaType.Form,
                RenlazaType.BusinessRule,
                RenlazaType.ClusterNode
            };
        }
    }
}
