/*
 * Handles a rule action for an event context object. It reads the object's id, kind, import flag
 * and integration id through reflection and combines them with the action's parameters: URL, user
 * name, password and action type. When a URL, a kind and an id are all present, it builds a
 * WebServiceInfo holding the context serialized as JSON and passes it to the web service module's
 * Add. Initialize must run before ExecuteAction, because the two lazy fields are only set there.
 * Exceptions go to ExceptionHandler and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common;
using Renlaza.Common.Extensions;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Exceptions;
using Microsoft.Practices.Unity;
using System.Web.Script.Serialization;

namespace Renlaza.ASMS.Modules
{
    /// <summary>
    /// Contexto que define la acción webService.
    /// </summary>
    public class WebServiceAction : RuleActionContext
    {
        #region Instance Properties
        /// <summary>
        /// Instancia del modulo.
        /// </summary>
        private Lazy<IWebService> lazyModule;

        /// <summary>
        /// Instancia del modulo.
        /// </summary>
        private Lazy<IIntegrations> lazyModuleIntegrations;

        /// <summary>
        /// Instancia del modulo.
        /// </summary>
        private IWebService module
        {
            get { return this.lazyModule.Value; }
        }

        /// <summary>
        /// Instancia del modulo de la integración.
        /// </summary>
        private IIntegrations moduleIntegrations
        {
            get { return this.lazyModuleIntegrations.Value; }
        }
        #endregion

        #region Instance Methods
        /// <summary>
        /// Inicializar contexto.
        /// </summary>
        protected override void Initialize()
        {
            #region Load Lazy Modules

            // Resolving Lazy<T> defers creating each module until its property is first read. An
            // action that never reaches the integration lookup does not build IIntegrations.
            this.lazyModule = this.Container.Resolve<Lazy<IWebService>>();
            this.lazyModuleIntegrations = this.Container.Resolve<Lazy<IIntegrations>>();
            #endregion
        }

        /// <summary>
        /// Ejecutar acción.
        /// </summary>
        /// <param name="context">Contexto de parámetros con que se invoca la acción.</param>
        /// <param name="parameters">Parámetros de configuración de una acción.</param>
        protected override void ExecuteAction(object context, Dictionary<string, string> parameters)
        {
            // Any failure in this method, including a missing property or a failed cast during
            // reflection, is handed to ExceptionHandler, so the caller is not interrupted.
            try
            {
                int? itemId = null;
                int? integrationId = null;
                RenlazaType? renlazaType = null;
                string url = "";
                string userName = "";
                string paswword = "";

                var objectType = context.GetType();

                //Obtenemos valores asociados
                bool? isImported = null;
                // Matching uses the runtime type's simple name. For any other type, itemId and
                // renlazaType stay null, and the check before building the record skips adding
                // anything.
                if (objectType.Name == "ItemOpened")
                {
                    // GetProperty returns null when the property is absent. GetValue then throws,
                    // and the catch block below handles it.
                    itemId = (int?)objectType.GetProperty("Id").GetValue(context, null);
                    renlazaType = RenlazaType.ItemOpened;
                    isImported = (bool?)objectType.GetProperty("isImported").GetValue(context, null);
                    integrationId = (int?)objectType.GetProperty("IntegrationId").GetValue(context, null);
                }
                else if (objectType.Name == "ArticleOpenedInfo")
                {
                    // Id is unboxed as a non-nullable int here, so a null Id throws instead of
                    // leaving itemId null.
                    itemId = (int)objectType.GetProperty("Id").GetValue(context, null);
                    renlazaType = RenlazaType.Article;
                    isImported = (bool?)objectType.GetProperty("isImported").GetValue(context, null);
                    integrationId = (int?)objectType.GetProperty("IntegrationId").GetValue(context, null);
                }
                else if (objectType.Name == "CIOpenedInfo")
                {
                    itemId = (int?)objectType.GetProperty("Id").GetValue(context, null);
                    // For configuration items, the kind comes from the context's own Type property
                    // instead of being fixed, as it is for items and articles.
                    renlazaType = (RenlazaType)objectType.GetProperty("Type").GetValue(context, null);
                    isImported = (bool?)objectType.GetProperty("isImported").GetValue(context, null);
                    integrationId = (int?)objectType.GetProperty("IntegrationId").GetValue(context, null);
                }

                int actionTypeId;
                ActionType? actionType = null;
                // A missing or non-numeric actionTypeId leaves actionType null, which means the
                // integration override below cannot apply. Any integer is cast to ActionType,
                // including values the enum does not define.
                if (parameters.ContainsKey("actionTypeId") && int.TryParse(parameters["actionTypeId"], out actionTypeId))
                {
                    actionType = (ActionType)actionTypeId;
                }
                if (parameters.ContainsKey("url"))
                {
                    url = parameters["url"];
                }
                if (parameters.ContainsKey("userName"))
                {
                    userName = parameters["userName"];
                }
                // The parameter key is spelled "paswword" and must match exactly.
                if (parameters.ContainsKey("paswword"))
                {
                    paswword = parameters["paswword"];
                }
                //OBTENEMOS LOS VALORES DE LA INTEGRACION
                if (actionType == ActionType.NotifySource && isImported.HasValue && isImported.Value && integrationId.HasValue)
                {
                    // For NotifySource on an imported item, the integration's stored URL and
                    // credentials replace the values taken from the parameters. If the integration
                    // is not found, the parameter values remain.
                    var integrationInfo = this.moduleIntegrations.GetObject(integrationId.Value);
                    if (integrationInfo != null)
                    {
                        url = integrationInfo.WebServiceUrl;
                        userName = integrationInfo.WebServiceUser;
                        paswword = integrationInfo.WebServicePassword;
                    }
                }

                // Example: an ItemOpened context with Id 5 and a url parameter produces one
                // record. If the URL is empty from both sources, nothing is added.
                if (!string.IsNullOrEmpty(url) && renlazaType.HasValue && itemId.HasValue)
                {
                    var webServiceInfo = new WebServiceInfo();

                    webServiceInfo.Url = url;
                    webServiceInfo.Type = renlazaType.Value;
                    webServiceInfo.ItemId = itemId.Value;
                    webServiceInfo.UserName = userName;
                    webServiceInfo.Paswword = paswword;

                    var jSearializer = new JavaScriptSerializer();
                    // The whole context object is stored as JSON, so the record carries the
                    // complete event data alongside the id and kind.
                    webServiceInfo.Value = jSearializer.Serialize(context);
                    this.module.Add(webServiceInfo);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }
        #endregion
    }
}
