/*
 * Turns the object that triggered a rule into an alert record and adds it through the IAlarms
 * module. Initialize must run before ExecuteAction, because it fills the lazy reference that the
 * module property reads. ExecuteAction reads the item id, detail text and category from the
 * context by reflection, choosing a branch by the context's runtime type name. It then takes
 * severity, title and description from the action parameters and adds an activated alert. Any
 * exception on the way goes to ExceptionHandler and is not thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common;
using Renlaza.Common.Entities;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Renlaza.Common.Extensions;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Exceptions;
using Microsoft.Practices.Unity;

namespace Renlaza.ASMS.Modules
{
    /// <summary>
    /// Contexto que define la acción alarma.
    /// </summary>
    public class AlarmAction : RuleActionContext
    {
        #region Instance Properties
        /// <summary>
        /// Instancia del modulo.
        /// </summary>
        private Lazy<IAlarms> lazyModule;

        /// <summary>
        /// Instancia del modulo.
        /// </summary>
        private IAlarms module
        {
            // The IAlarms instance is built on first read; lazyModule is null until Initialize
            // runs.
            get { return this.lazyModule.Value; }
        }

        #endregion

        #region Instance Methods
        /// <summary>
        /// Inicializar contexto.
        /// </summary>
        protected override void Initialize()
        {
            #region Load Lazy Modules

            this.lazyModule = this.Container.Resolve<Lazy<IAlarms>>();

            #endregion
        }

        /// <summary>
        /// Ejecutar acción.
        /// </summary>
        /// <param name="context">Contexto de parámetros con que se invoca la acción.</param>
        /// <param name="parameters">Parámetros de configuración de una acción.</param>
        protected override void ExecuteAction(object context, Dictionary<string, string> parameters)
        {
            try
            {
                // These defaults stay when the context type matches no branch below: category
                // 13000, empty texts, and null itemId and severity.
                int? itemId = null;
                int? severity = null;
                string title = "";
                string description = "";
                string detail = "";
                int categoryId = 13000;
                RenlazaType? renlazaType = null;

                var objectType = context.GetType();
                // Only the short type name is compared, so a class with this name in any namespace
                // takes the branch and must expose Id, IdbyProject and Type properties.
                if (objectType.Name == "ItemOpened")
                {
                    itemId = (int?)objectType.GetProperty("Id").GetValue(context, null);
                    detail = (string)objectType.GetProperty("IdbyProject").GetValue(context, null);
                    renlazaType = (RenlazaType)objectType.GetProperty("Type").GetValue(context, null);
                    if (renlazaType.HasValue)
                    {
                        if (renlazaType != RenlazaType.Maintenance)
                        {
                            // The numeric value of the type is added to a base, e.g. a value of 2
                            // gives 13002 here, while Maintenance uses the 21000 base that the CI
                            // branch also uses.
                            categoryId = (int)(renlazaType.Value) + 13000;
                        }
                        else
                        {
                            categoryId = (int)(renlazaType.Value) + 21000;
                        }
                    }
                }
                else if (objectType.Name == "ArticleOpenedInfo")
                {
                    // Articles, services and events get fixed categories, and the id's text serves
                    // as the detail.
                    itemId = (int)objectType.GetProperty("Id").GetValue(context, null);
                    detail = itemId.ToString();
                    renlazaType = RenlazaType.Article;
                    categoryId = 25007;
                }
                else if (objectType.Name == "CIOpenedInfo")
                {
                    itemId = (int?)objectType.GetProperty("Id").GetValue(context, null);
                    detail = itemId.ToString();
                    renlazaType = (RenlazaType)objectType.GetProperty("Type").GetValue(context, null);
                    if (renlazaType.HasValue)
                        categoryId = (int)(renlazaType.Value) + 21000;
                }
                else if (objectType.Name == "ServiceOpenedInfo")
                {
                    itemId = (int?)objectType.GetProperty("Id").GetValue(context, null);
                    detail = itemId.ToString();
                    renlazaType = RenlazaType.Service;
                    categoryId = 13005;
                }
                else if (objectType.Name == "EventOpenedInfo")
                {
                    itemId = (int?)objectType.GetProperty("Id").GetValue(context, null);
                    detail = itemId.ToString();
                    renlazaType = RenlazaType.Events;
                    categoryId = 13050;
                }

                int severityInt;
                // Severity is set only when the parameter exists and parses as an integer: "3"
                // gives 3, while "high" leaves it null.
                if (parameters.ContainsKey("severity") && int.TryParse(parameters["severity"], out severityInt))
                {
                    severity = severityInt;
                }

                if (parameters.ContainsKey("title"))
                {
                    // The title and description texts go through ReplaceText with the context
                    // object, so the alert text can be built from the triggering item.
                    title = context.ReplaceText(parameters["title"], null, null, null);
                }
                if (parameters.ContainsKey("description"))
                {
                    description = context.ReplaceText(parameters["description"], null, null, null);
                }

                AlertInfo alertInfo = new AlertInfo();
                alertInfo.CategoryId = categoryId;
                // Calling Value on a null itemId or severity throws InvalidOperationException,
                // which the catch below handles. In that case no alert is added: the context type
                // matched no branch, or severity was missing or did not parse.
                alertInfo.ItemId = itemId.Value;
                alertInfo.Title = title;
                alertInfo.Description = description;
                alertInfo.Detail = detail;
                alertInfo.Severity = (AlertSeverityCode)severity.Value;
                alertInfo.Status = AlertStatusCode.Activated; //EN EL 13..> A TODAS SE LES ASIGNA EL VALOR 1 ACTIVADA
                this.module.Add(alertInfo);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }
        #endregion
    }
}
