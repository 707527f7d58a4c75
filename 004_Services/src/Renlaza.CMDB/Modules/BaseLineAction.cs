/*
 * A rule action that records or restores baselines through IBaseLine, either for the item that
 * triggered a rule or for items related to it through ICI. Initialize stores lazy IBaseLine and
 * ICI from Container, so neither service is built until an action first uses it. ExecuteAction
 * reads the triggering item's id and type by reflection, picking the fields by the context's
 * runtime type name, and parses the string parameters into nullable values. It then switches on
 * actionType. Any exception in that work is passed to ExceptionHandler under the Client policy.
 */
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;

namespace Renlaza.CMDB.Modules
{
    /// <summary>
    /// Defines the <see cref="BaseLineAction" />
    /// </summary>
    public class BaseLineAction : RuleActionContext
    {
        /// <summary>
        /// Defines the lazyModule
        /// </summary>
        private Lazy<IBaseLine> lazyModule;

        /// <summary>
        /// Defines the lazyModuleCI
        /// </summary>
        private Lazy<ICI> lazyModuleCI;

        /// <summary>
        /// The module
        /// </summary>
        /// <returns>The <see cref="IBaseLine"/></returns>
        private IBaseLine module => lazyModule.Value;

        /// <summary>
        /// The moduleCI
        /// </summary>
        /// <returns>The <see cref="ICI"/></returns>
        private ICI moduleCI => lazyModuleCI.Value;

        /// <summary>
        /// The Initialize
        /// </summary>
        protected override void Initialize()
        {
            // Initialize must have run before ExecuteAction, because module and moduleCI read
            // .Value from these fields, which start as null.
            lazyModule = Container.Resolve<Lazy<IBaseLine>>();
            lazyModuleCI = Container.Resolve<Lazy<ICI>>();
        }

        /// <summary>
        /// The ExecuteAction
        /// </summary>
        /// <param name="context">The context<see cref="object"/></param>
        /// <param name="parameters">The parameters<see cref="Dictionary{string, string}"/></param>
        protected override void ExecuteAction(object context, Dictionary<string, string> parameters)
        {
            try
            {
                // Each value stays null while its parameter is missing or cannot be parsed. The
                // later (int) and (bool) casts on such a null throw InvalidOperationException,
                // which the catch below handles.
                int? itemId = null;
                int? categoryId = null;
                int? relationId = null;
                bool? isReverse = null;
                string description = "";
                int intTemp;
                ActionType? actionType = null;
                RenlazaType? typeCi = null;
                RenlazaType? typeRelation = null;
                Generic.GetCurrentUser();
                Type ctype = context.GetType();

                // The test uses only the short type Name, without the namespace. For any other
                // context type, itemId and typeCi stay null.
                if (ctype.Name == "ItemOpened")
                {
                    itemId = (int?)ctype.GetProperty("Id").GetValue(context, null);
                    typeCi = (RenlazaType?)ctype.GetProperty("Type").GetValue(context, null);
                }
                else if (ctype.Name == "ArticleOpenedInfo")
                {
                    itemId = (int?)ctype.GetProperty("Id").GetValue(context, null);
                    // ArticleOpenedInfo has no Type property read; its type is always set to
                    // Article.
                    typeCi = RenlazaType.Article;
                }
                else if (ctype.Name == "CIOpenedInfo")
                {
                    itemId = (int?)ctype.GetProperty("Id").GetValue(context, null);
                    typeCi = (RenlazaType?)ctype.GetProperty("Type").GetValue(context, null);
                }
                if (parameters.ContainsKey("actionTypeId"))
                {
                    if (int.TryParse(parameters["actionTypeId"], out intTemp))
                    {
                        // The integer is cast to ActionType without a range check. A value that
                        // matches no case below, or a missing actionTypeId, does nothing.
                        actionType = (ActionType)intTemp;
                    }
                }                
                if (parameters.ContainsKey("projectId"))
                {
                    int.TryParse(parameters["projectId"], out intTemp);
                }
                if (parameters.ContainsKey("description"))
                {
                    // Placeholders in the description text are filled from the triggering context
                    // before it is stored with any baseline.
                    description = Generic.ReplaceText(context, parameters["description"]);
                }
                if (parameters.ContainsKey("typeId"))
                {
                    if (int.TryParse(parameters["typeId"], out intTemp))
                    {
                        // typeId gives the RenlazaType used only by the single-item
                        // OnChangeHistoryCIAdd case.
                        typeRelation = (RenlazaType)intTemp;
                    }
                }
                if (parameters.ContainsKey("modelId"))
                {
                    if (int.TryParse(parameters["modelId"], out intTemp))
                    {
                        // modelId becomes categoryId, the filter on related items' CategoryId in
                        // the grouped cases.
                        categoryId = intTemp;
                    }
                }
                if (parameters.ContainsKey("relationId"))
                {
                    if (int.TryParse(parameters["relationId"], out intTemp))
                    {
                        relationId = intTemp;
                    }
                }
                if (parameters.ContainsKey("isReverse"))
                {
                    if (bool.TryParse(parameters["isReverse"], out bool isreverseTemp))
                    {
                        isReverse = isreverseTemp;
                    }
                }

                switch (actionType)
                {
                    case ActionType.OnChangeHistoryCIAdd:
                        // This case records a baseline for the triggering item itself, using
                        // typeRelation from the parameters, not the context's own type.
                        module.Add((int)itemId, (RenlazaType)typeRelation, description);
                        break;
                    case ActionType.OnChangeHistoryCIRestore:
                        module.RestoreLast((int)itemId);
                        break;
                    // All four add variants share one path. Which related items are fetched
                    // depends on typeCi and isReverse, not on which of the four action values
                    // arrived: an Article context calls ListbyArticleRules for both the Childs and
                    // the Parents variant.
                    case ActionType.OnChangeHistoryCIAddChilds:
                    case ActionType.OnChangeHistoryCIAddParents:
                    case ActionType.OnChangeHistoryArticleAddChilds:
                    case ActionType.OnChangeHistoryArticleAddParents:
                        {
                            List<CIInfo> CIs = new List<CIInfo>();
                            switch (typeCi)
                            {
                                case RenlazaType.Article:
                                    CIs = moduleCI.ListbyArticleRules((int)itemId, (int)relationId);
                                    break;
                                case RenlazaType.CIConfigurationItem:
                                case RenlazaType.CIComponentCI:
                                    // For configuration item and component CI types, isReverse
                                    // must be given: true lists children and false lists parents
                                    // of the item for the relation.
                                    if ((bool)isReverse)
                                    {
                                        CIs = moduleCI.ListbyChildRules((int)itemId, (int)relationId);
                                    }
                                    else
                                    {
                                        CIs = moduleCI.ListbyParentRules((int)itemId, (int)relationId);
                                    }
                                    break;
                                case RenlazaType.CIConnectable:
                                case RenlazaType.CIApplication:
                                case RenlazaType.CIHardware:
                                case RenlazaType.CIComputer:
                                case RenlazaType.CILicense:
                                case RenlazaType.CIElement:
                                    // These CI types ignore isReverse. Any typeCi not listed
                                    // leaves CIs empty, so no baseline is added.
                                    CIs = moduleCI.ListbyItemRules((int)itemId, (int)relationId);
                                    break;
                            }
                            foreach (var item in CIs)
                            {
                                // A baseline is added only for related items whose CategoryId
                                // equals the modelId parameter. Each one is recorded with its own
                                // Type rather than typeRelation.
                                if (item.CategoryId == categoryId)
                                {
                                    module.Add(item.Id, item.Type,description);
                                }
                            }
                        }
                        break;
                    // The restore variants fetch related items exactly as the add path does, then
                    // call RestoreLast for each matching item instead of Add.
                    case ActionType.OnChangeHistoryCIRestoreChilds:
                    case ActionType.OnChangeHistoryCIRestoreParents:
                    case ActionType.OnChangeHistoryArticleRestoreChilds:
                    case ActionType.OnChangeHistoryArticleRestoreParents:
                        {
                            List<CIInfo> CIs = new List<CIInfo>();
                            switch (typeCi)
                            {
                                case RenlazaType.Article:
                                    CIs = moduleCI.ListbyArticleRules((int)itemId, (int)relationId);
                                    break;
                                case RenlazaType.CIConfigurationItem:
                                case RenlazaType.CIComponentCI:
                                    if ((bool)isReverse)
                                    {
                                        CIs = moduleCI.ListbyChildRules((int)itemId, (int)relationId);
                                    }
                                    else
                                    {
                                        CIs = moduleCI.ListbyParentRules((int)itemId, (int)relationId);
                                    }
                                    break;
                                case RenlazaType.CIConnectable:
                                case RenlazaType.CIApplication:
                                case RenlazaType.CIHardware:
                                case RenlazaType.CIComputer:
                                case RenlazaType.CILicense:
                                case RenlazaType.CIElement:
                                    CIs = moduleCI.ListbyItemRules((int)itemId, (int)relationId);
                                    break;
                            }
                            foreach (var item in CIs)
                            {
                                if (item.CategoryId == categoryId)
                                {
                                    module.RestoreLast(item.Id);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // An exception from parsing, a null cast or a module call ends the action, and
                // baselines already added or restored before the failure are not undone here.
                ExceptionHandler.HandleException(ex, PolicyType.Client);
            }
        }
    }
}
