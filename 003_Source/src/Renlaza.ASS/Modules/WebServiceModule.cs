namespace Renlaza.ASS.Modules
{
    using ASMS.Entities;
    using ASS.Entities;
    using ASS.Web;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Web.Script.Serialization;

    /// <summary>
    /// Clase que se encarga de ejecutar acciones de Web Service de la base de conocimiento
    /// </summary>
    public class WebServiceModule : ASMS.Modules.WebServiceModule
    {
        #region Overrides

        /// <summary>
        /// Envía los datos del request para ser actualizados por un servicio Web externo
        /// </summary>
        /// <param name="item">Datos del servicio Web</param>
        public override void InvokeWebService(WebServiceInfo item)
        {
            if (this.GetTypes().Contains(item.Type))
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                ArticleInfo element = (ArticleInfo)serializer.Deserialize(item.Value, typeof(ArticleInfo));
                ArticleClient client = new ArticleClient(item.Url);

                if (!string.IsNullOrEmpty(item.UserName) && !string.IsNullOrEmpty(item.Paswword))
                {
                    ((BasicHttpBinding)client.Endpoint.Binding).Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                    ((BasicHttpBinding)client.Endpoint.Binding).Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                    client.ClientCredentials.UserName.UserName = item.UserName;
                    client.ClientCredentials.UserName.Password = item.Paswword;
                }

                client.Update(element);
            }
        }

        /// <summary>
        /// Obtiene los tipos de referencia que
        /// determinan cuales son las entidades son las que se deben ejecutar
        /// </summary>
        /// <returns>Listado de tipos de referencia</returns>        
        public override List<RenlazaType> GetTypes()
        {
            return new List<RenlazaType>
                       {
                           RenlazaType.Article,
                       };
        }

        #endregion
    }
}
