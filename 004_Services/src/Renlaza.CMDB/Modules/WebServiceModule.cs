/*
 * Sends a configuration item, carried as JSON in a web service action, to the CI service at the
 * action's URL through its Update call. Actions whose type is not ConfigurationItem, the only type
 * GetTypes returns, are skipped without error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web.Script.Serialization;

using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;

using Renlaza.CMDB.Entities;


namespace Renlaza.CMDB.Modules
{
    /// <summary>
    /// Modelo de ejecución para webService Actions
    /// </summary>
    public class WebServiceModule : Renlaza.ASMS.Modules.WebServiceModule
    {
        /// <summary>
        /// LLama al servicio web del servicio correspondiente
        /// </summary>
        /// <param name="item"></param>
        public override void InvokeWebService(WebServiceInfo item)
        {
            if (this.GetTypes().Contains(item.Type))
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                // item.Value must be JSON that JavaScriptSerializer can map onto CIInfo; a
                // malformed value throws here, before any client is created.
                CIInfo informationContext = (CIInfo)serializer.Deserialize(item.Value, typeof(CIInfo));

                var CIclient = new Renlaza.CMDB.Web.CIClient(item.Url);

                // Basic credentials are set only when both the user name and the password are
                // non-empty. Otherwise the binding's own security settings stay as they are.
                if ((!String.IsNullOrEmpty(item.UserName)) && (!String.IsNullOrEmpty(item.Paswword)))
                {
                    ((BasicHttpBinding)CIclient.Endpoint.Binding).Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                    ((BasicHttpBinding)CIclient.Endpoint.Binding).Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                    CIclient.ClientCredentials.UserName.UserName = item.UserName;
                    CIclient.ClientCredentials.UserName.Password = item.Paswword;
                }
                CIclient.Update(informationContext);
            }
        }

        /// <summary>
        /// tipos disponibles para la invocación de webService
        /// </summary>
        /// <returns></returns>
        public override List<RenlazaType> GetTypes()
        {
            return new List<RenlazaType>() {
                    RenlazaType.ConfigurationItem
                };
        }
    }
}
