/*
 * Runs rule actions that change fields on configuration items. ExecuteAction identifies the
 * triggering record by the runtime type name of the context, reads its id and type by reflection,
 * and parses optional override values from the string parameters. A ChangeFieldCI action applies
 * the overrides to a copy of the context itself. The parent, child and related variants fetch
 * linked items through the lazily resolved ICI module, keep those of the requested model and
 * update each one. Initialize must run before ExecuteAction because the module is only set there,
 * and any failure goes to ExceptionHandler instead of propagating.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

using Renlaza.ASMS.Entities;

using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;

using Microsoft.Practices.Unity;

using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;

namespace Renlaza.CMDB.Modules
{
    public class CIAction : RuleActionContext
    {

        /// <summary>
        /// Set in Initialize; the ICI implementation itself is only created on first access through
        /// module.
        /// </summary>
        private Lazy<ICI> lazyModule;

        private ICI module
        {
            get => this.lazyModule.Value;
        }

        /// <summary>
        /// Inicializa el modulo
        /// </summary>
        protected override void Initialize()
        {
            this.lazyModule = this.Container.Resolve<Lazy<ICI>>();
        }

        /// <summary>
        /// Every value read from parameters stays null when its key is absent or its text does not
        /// parse, and null means the matching field is left as it is.
        /// </summary>
        protected override void ExecuteAction(object context, Dictionary<string, string> parameters)
        {
            try
            {
                int? id = null;
                ActionType? actionTypeId = null;
                int? stateId = null;
                int? impactId = null;
                int? responsibleId = null;
                int? reasonId = null;
                RenlazaType? typeId = null;
                int? modelId = null;
                int? relationId = null;
                Boolean? isReverse = null;
                List<FieldDataInfo> aditionals = new List<FieldDataInfo>();

                // Dispatch uses the simple type name, so any other type matches none of the
                // branches and leaves id and typeId null.
                var self = context.GetType();

                if (self.Name == "ItemOpened")
                {
                    id = (int?)self.GetProperty("Id").GetValue(context, null);
                    typeId = (RenlazaType)self.GetProperty("Type").GetValue(context, null);
                }
                else if (self.Name == "ArticleOpenedInfo")
                {
                    // Articles are read without a Type property, so the type is fixed here.
                    id = (int)self.GetProperty("Id").GetValue(context, null);
                    typeId = RenlazaType.KnowledgeArticle;
                }
                else if (self.Name == "CIOpenedInfo")
                {
                    id = (int?)self.GetProperty("Id").GetValue(context, null);
                    typeId = (RenlazaType)self.GetProperty("Type").GetValue(context, null);
                }

                // auxiliar is declared in this condition but scoped to the enclosing block, so the
                // later TryParse calls reuse it. A missing or unparseable actionTypeId matches no
                // case in the switch below, so the action does nothing.
                if (parameters.ContainsKey("actionTypeId") && Int32.TryParse(parameters["actionTypeId"], out int auxiliar))
                {
                    actionTypeId = (ActionType)auxiliar;
                }

                if (parameters.ContainsKey("stateId"))
                {
                    if (Int32.TryParse(parameters["stateId"], out auxiliar))
                        stateId = auxiliar;
                }

                if (parameters.ContainsKey("impactId"))
                {
                    if (Int32.TryParse(parameters["impactId"], out auxiliar))
                        impactId = auxiliar;
                }

                if (parameters.ContainsKey("responsibleId"))
                {
                    if (Int32.TryParse(parameters["responsibleId"], out auxiliar))
                        responsibleId = auxiliar;
                }

                if (parameters.ContainsKey("reasonId"))
                {
                    if (Int32.TryParse(parameters["reasonId"], out auxiliar))
                        reasonId = auxiliar;
                }

                if (parameters.ContainsKey("modelId"))
                {
                    if (Int32.TryParse(parameters["modelId"], out auxiliar))
                        modelId = auxiliar;
                }

                if (parameters.ContainsKey("relationId"))
                {
                    if (Int32.TryParse(parameters["relationId"], out auxiliar))
                        relationId = auxiliar;
                }

                if (parameters.ContainsKey("isReverse"))
                {
                    if (Boolean.TryParse(parameters["isReverse"], out Boolean isReverseAux))
                        isReverse = isReverseAux;
                }

                if (parameters.ContainsKey("aditionals"))
                {
                    // The JSON replaces the default empty list; without this key every updated
                    // item gets an empty Additionals list.
                    aditionals = JsonSerializer.Deserialize<List<FieldDataInfo>>(parameters["aditionals"]);

                    foreach (var item in aditionals)
                    {
                        // Only dropdown, multi-value and filtered dropdown fields have their
                        // DateValue converted with ToLocalTime; other field types keep the
                        // deserialized value.
                        if (item.FieldType == FieldType.DropdownList || item.FieldType == FieldType.MultiValue || item.FieldType == FieldType.DropdownListFilter)
                        {
                            if (item.DateValue != null)
                            {
                                item.DateValue = item.DateValue.Value.ToLocalTime();
                            }
                        }
                    }
                }

                switch (actionTypeId)
                {
                    case ActionType.ChangeFieldCI:
                        {
                            // The context must be a CIInfo here, otherwise the cast throws and the
                            // catch below handles it. The overrides are set on this separate
                            // instance, so the context object's own properties are not changed by
                            // them.
                            CIInfo ci = new CIInfo();

                            Generic.CopyValues(
                                     (CIInfo)context, // origen
                                     ci // destino
                                     );

                            #region CopyValues

                            // Each override applies only when its parameter was given, while
                            // Additionals is replaced unconditionally.
                            ci.StateId = stateId != null ? stateId.Value : ci.StateId;
                            ci.ImpactId = impactId != null ? impactId.Value : ci.ImpactId;
                            ci.ResponsibleId = responsibleId != null ? responsibleId.Value : ci.ResponsibleId;
                            ci.ReasonId = reasonId != null ? reasonId.Value : ci.ReasonId;
                            ci.Additionals = aditionals;

                            #endregion

                            module.Update(ci);
                            break;
                        }

                    case ActionType.ChangeFieldParentCI:
                    case ActionType.ChangeFieldChildCI:
                    case ActionType.ChangeFieldRelatedCI:
                        List<CIInfo> list = new List<CIInfo>();
                        // typeId, id, relationId and isReverse are unwrapped with casts, so a null
                        // in any value the chosen branch reads throws InvalidOperationException,
                        // caught below. Types not listed leave the list empty and nothing is
                        // updated.
                        switch ((RenlazaType)typeId)
                        {
                            case RenlazaType.KnowledgeArticle:
                                list = module.ListbyArticleRules((int)id, (int)relationId);
                                break;
                            case RenlazaType.ConfigurationItem:
                            case RenlazaType.Service:
                                // For configuration items and services isReverse selects the
                                // direction: true lists by child rules, false by parent rules.
                                if ((bool)isReverse)
                                {
                                    list = module.ListbyChildRules((int)id, (int)relationId);
                                }
                                else
                                {
                                    list = module.ListbyParentRules((int)id, (int)relationId);
                                }
                                break;
                            case RenlazaType.Solicitud:
                            case RenlazaType.Incident:
                            case RenlazaType.Problem:
                            case RenlazaType.Change:
                            case RenlazaType.Order:
                            case RenlazaType.Service_Catalog:
                            case RenlazaType.ServiceItem:
                                list = module.ListbyItemRules((int)id, (int)relationId);
                                break;
                        }

                        foreach (CIInfo ci in list)
                        {
                            // Only linked items whose CategoryId equals modelId are changed; the
                            // rest of the list is skipped.
                            if (ci.CategoryId == modelId)
                            {
                                ci.StateId = stateId != null ? stateId.Value : ci.StateId;
                                ci.ImpactId = impactId != null ? impactId.Value : ci.ImpactId;
                                ci.ResponsibleId = responsibleId != null ? responsibleId.Value : ci.ResponsibleId;
                                ci.ReasonId = reasonId != null ? reasonId.Value : ci.ReasonId;
                                // The same aditionals list instance is assigned to every matched
                                // item.
                                ci.Additionals = aditionals;

                                module.Update(ci);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Because items are updated one by one, a failure partway through can leave
                // earlier items already updated.
                ExceptionHandler.HandleException(ex);
            }
        }
    }
}
