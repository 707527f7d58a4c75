/*
 * Applies a rule action to a service record. Parameters are parsed into an action type, optional
 * state, impact, responsible and reason ids, and a list of additional field values. When the type
 * is Created, the context service's values are copied into a new ServiceInfo, the given ids
 * override its fields, and the result is saved through IService.Update. Any failure, such as a
 * context that is not a ServiceInfo or malformed JSON, goes to the exception handler and is not
 * rethrown.
 */
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;

namespace Renlaza.QUAMELIO.Modules
{
    public class ServiceAction : RuleActionContext
    {
        /// <summary>
        /// Set only by Initialize; the IService instance is created on first use in the Created
        /// branch.
        /// </summary>
        private Lazy<IService> lazyModule;
        private IService module { get { return lazyModule.Value; } }

        protected override void Initialize()
        {
            this.lazyModule = Container.Resolve<Lazy<IService>>();
        }

        protected override void ExecuteAction(object context, Dictionary<string, string> parameters)
        {
            try
            {
                int stateId;
                int reasonId;
                int priorityId;
                int impactId;
                int responsibleId;
                List<FieldDataInfo> aditionals = new List<FieldDataInfo>();
                int actionTypeId;

                // Null means the parameter was absent or not an integer, and the saved service
                // then keeps its copied value for that field.
                int? responsible = null;
                int? state = null;
                int? impact = null;
                int? priority = null;
                int? reason = null;

                ActionType? type = null;

                var contextType = context.GetType();


                // The integer is cast straight to ActionType; any value other than Created matches
                // no case below, so nothing is saved.
                if (parameters.ContainsKey("actionTypeId") && int.TryParse(parameters["actionTypeId"], out actionTypeId))
                {
                    type = (ActionType?)actionTypeId;
                }

                #region Parametros comunes

                if (parameters.ContainsKey("projectId"))
                {
                    int.TryParse(parameters["projectId"], out actionTypeId);
                }

                if (parameters.ContainsKey("stateId") && int.TryParse(parameters["stateId"], out stateId))
                {
                    state = stateId;
                }
                if (parameters.ContainsKey("impactId") && int.TryParse(parameters["impactId"], out impactId))
                {
                    impact = impactId;
                }
                if (parameters.ContainsKey("responsibleId") && int.TryParse(parameters["responsibleId"], out responsibleId))
                {
                    responsible = responsibleId;
                }
                if (parameters.ContainsKey("reasonId") && int.TryParse(parameters["reasonId"], out reasonId))
                {
                    reason = reasonId;
                }
                if (parameters.ContainsKey("aditionals"))
                {
                    aditionals = JsonSerializer.Deserialize<List<FieldDataInfo>>(parameters["aditionals"]);
                    foreach (var item in aditionals)
                    {
                        // Date-typed additional values go through ToLocalTime, e.g. a Utc-kind
                        // value is shifted by the server's offset while a Local-kind value stays
                        // as it is.
                        if (item.FieldType == FieldType.Date || item.FieldType == FieldType.DateTime || item.FieldType == FieldType.DateTimeIncludeToday)
                        {
                            if (item.DateValue.HasValue)
                                item.DateValue = ((DateTime)item.DateValue).ToLocalTime();
                        }
                    }
                }

                #endregion

                switch (type)
                {
                    case ActionType.Created:

                        var serviceInfo = new ServiceInfo();
                        // The direct cast throws InvalidCastException for any other context type,
                        // and the catch below handles it. The overrides are applied to the new
                        // instance, not to the context object.
                        Generic.CopyValues((ServiceInfo)context, serviceInfo);
                        // Example: with stateId "5" and no impactId, StateId becomes 5 and
                        // ImpactId keeps the copied value.
                        serviceInfo.StateId = state.HasValue ? state.Value : serviceInfo.StateId;
                        serviceInfo.ImpactId = impact.HasValue ? impact.Value : serviceInfo.ImpactId;
                        serviceInfo.ResponsibleId = responsible.HasValue ? responsible.Value : serviceInfo.ResponsibleId;
                        serviceInfo.ReasonId = reason.HasValue ? reason.Value : serviceInfo.ReasonId;
                        // Additionals is always assigned, so without an aditionals parameter it
                        // becomes an empty list.
                        serviceInfo.Additionals = aditionals;
                        this.module.Update(serviceInfo);
                        break;
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }

        }


    }
}
