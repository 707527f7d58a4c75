/*
 * Carries out a configured rule action on tracked items, given the object that triggered the rule
 * and a dictionary of string parameters. ExecuteAction first reads an id and an item kind from the
 * context by reflection on its runtime type name. It then parses optional ids, flags and texts
 * from the parameters and dispatches on the action type: update the context item itself, update
 * items related to it, or create a new item and link it to the context item. All persistence goes
 * through an IItems module that Initialize resolves lazily from the container, so Initialize must
 * have run before ExecuteAction. Any exception raised along the way is passed to
 * ExceptionHandler.HandleException.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;
using Microsoft.Practices.Unity;
using System.Linq.Expressions;
using System.Linq;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Rule action that reads its instructions from string parameters and applies them through the
    /// IItems module. The only state it keeps between calls is the lazily resolved module.
    /// </summary>
    public class ItemAction : RuleActionContext
    {
        /// <summary>
        /// Set by Initialize and null until then, so reading module earlier throws a
        /// NullReferenceException.
        /// </summary>
        private Lazy<IItems> lazyModule;
        /// <summary>
        /// The IItems instance is created on the first read of Value, not when Initialize runs. An
        /// action type that matches no case below therefore never builds it.
        /// </summary>
        private IItems module
        {
            get
            {
                return lazyModule.Value;
            }
        } 
        /// <summary>
        /// Resolves a Lazy wrapper instead of IItems itself, so the module is built only once an
        /// action actually needs it.
        /// </summary>
        protected override void Initialize()
        {
            lazyModule = Container.Resolve<Lazy<IItems>>();
        }

        /// <summary>
        /// Each setting starts as null or empty and is filled only when its key is present and
        /// parses. A missing or malformed value therefore means "leave the field as it is" in the
        /// update branches.
        /// </summary>
        protected override void ExecuteAction(object context, Dictionary<string, string> parameters)
        {
            try
            {
                int? itemId = null;
                int? projectId = null;
                int? stateId = null;
                int? priorityId = null;
                int? impactId = null;
                int? urgencyId = null;
                int? groupId = null;
                int? responsibleId = null;
                int? reasonId = null;
                int? serviceId = null;
                int? categoryId = null;
                int? typeId = null;
                int? modelId = null;
                int? relationId = null;
                string subject = string.Empty;
                string description = string.Empty;
                string commentary = string.Empty;
                bool? isReverse = null;
                RenlazaType? ItemType = null;
                RenlazaType? Type = null;
                ActionType? ActionType = null;
                List<FieldDataInfo> Additionals = new List<FieldDataInfo>();

                // The context's kind is recognized only by its runtime type name, not by namespace
                // or base type. For an unmatched name, itemId and ItemType stay null, and the
                // related and create branches then fail on .Value and land in the catch block.
                Type currentType = context.GetType();
                if (currentType.Name == "ItemOpened")
                {
                    // ItemOpened and CIOpenedInfo carry their own kind in a Type property, while
                    // the other three contexts get a fixed kind.
                    itemId = (int?)currentType.GetProperty("Id").GetValue(context, null);
                    ItemType = (RenlazaType?)currentType.GetProperty("Type").GetValue(context, null);
                }
                else if (currentType.Name == "ArticleOpenedInfo")
                {
                    itemId = (int)currentType.GetProperty("Id").GetValue(context, null);
                    ItemType = RenlazaType.Article;
                }
                else if (currentType.Name == "CIOpenedInfo")
                {
                    itemId = (int?)currentType.GetProperty("Id").GetValue(context, null);
                    ItemType = (RenlazaType?)currentType.GetProperty("Type").GetValue(context, null);
                }
                else if (currentType.Name == "ServiceOpenedInfo")
                {
                    itemId = (int?)currentType.GetProperty("Id").GetValue(context, null);
                    ItemType = RenlazaType.ServicesCatalog;
                    ItemType = RenlazaType.ServicesCatalog;
                }
                else if (currentType.Name == "EventOpenedInfo")
                {
                    itemId = (int?)currentType.GetProperty("Id").GetValue(context, null);
                    ItemType = RenlazaType.Event;
                    ItemType = RenlazaType.Event;
                }

                // intValue is reused by every int parse below, and each assignment happens only
                // when TryParse succeeds. For example, priorityId "3" gives 3, while "abc" or ""
                // leaves priorityId null.
                int intValue;
                // actionTypeId selects the branch of the switch below; without it ActionType stays
                // null and no case matches.
                if (parameters.ContainsKey("actionTypeId") && int.TryParse(parameters["actionTypeId"], out intValue))
                    ActionType = (ActionType)intValue;

                if (parameters.ContainsKey("projectId") && int.TryParse(parameters["projectId"], out intValue))
                    projectId = intValue;

                if (parameters.ContainsKey("stateId") && int.TryParse(parameters["stateId"], out intValue))
                    stateId = intValue;

                if (parameters.ContainsKey("priorityId") && int.TryParse(parameters["priorityId"], out intValue))
                    priorityId = intValue;

                if (parameters.ContainsKey("impactId") && int.TryParse(parameters["impactId"], out intValue))
                    impactId = intValue;

                if (parameters.ContainsKey("urgencyId") && int.TryParse(parameters["urgencyId"], out intValue))
                    urgencyId = intValue;

                if (parameters.ContainsKey("groupId") && int.TryParse(parameters["groupId"], out intValue))
                    groupId = intValue;

                if (parameters.ContainsKey("responsibleId") && int.TryParse(parameters["responsibleId"], out intValue))
                    responsibleId = intValue;

                if (parameters.ContainsKey("reasonId") && int.TryParse(parameters["reasonId"], out intValue))
                    reasonId = intValue;

                if (parameters.ContainsKey("serviceId") && int.TryParse(parameters["serviceId"], out intValue))
                    serviceId = intValue;

                if (parameters.ContainsKey("categoryId") && int.TryParse(parameters["categoryId"], out intValue))
                    categoryId = intValue;

                // typeId is cast to the kind of item to create, unlike the other ids, which stay
                // plain integers. The create branches read Type.Value, so they need this
                // parameter.
                if (parameters.ContainsKey("typeId") && int.TryParse(parameters["typeId"], out intValue))
                    Type = (RenlazaType)intValue;

                if (parameters.ContainsKey("modelId") && int.TryParse(parameters["modelId"], out intValue))
                    modelId = intValue;

                if (parameters.ContainsKey("relationId") && int.TryParse(parameters["relationId"], out intValue))
                    relationId = intValue;

                // bool.TryParse accepts "true" or "false" in any letter case but not "1" or "0",
                // which leave isReverse null.
                if (parameters.ContainsKey("isReverse") && bool.TryParse(parameters["isReverse"], out bool boolValue))
                    isReverse = boolValue;

                // The three texts are passed through Generic.ReplaceText together with the context
                // before use. An absent key keeps the empty string, which the update branches
                // treat as "keep the existing commentary".
                if (parameters.ContainsKey("subject"))
                    subject = Generic.ReplaceText(context, parameters["subject"]);

                if (parameters.ContainsKey("description"))
                    description = Generic.ReplaceText(context, parameters["description"]);

                if (parameters.ContainsKey("commentary"))
                    commentary = Generic.ReplaceText(context, parameters["commentary"]);
                // The key is read as "aditionals". Without it Additionals stays an empty list, and
                // both update branches still assign that empty list to the items they save.
                if (parameters.ContainsKey("aditionals"))
                {
                    Additionals = JsonSerializer.Deserialize<List<FieldDataInfo>>(parameters["aditionals"]);

                    // Date, DateTime and TimeZone fields are converted with ToLocalTime, which
                    // treats a value of Unspecified kind as UTC. For example, 12:00 UTC on a
                    // server at UTC+2 becomes 14:00, while values already of Local kind are
                    // unchanged.
                    foreach (FieldDataInfo item in Additionals.Where(x => x.FieldType == FieldType.Date || x.FieldType == FieldType.DateTime || x.FieldType == FieldType.TimeZone))
                    {
                        if (item.DateValue.HasValue)
                            item.DateValue = item.DateValue.Value.ToLocalTime();
                    }
                }
              
                // Only the listed action types do anything; any other value, including null,
                // passes through the switch with no effect.
                switch (ActionType)
                {
                    case ASMS.Entities.ActionType.UpdateItem:
                        ItemInfo item = new ItemInfo();
                        // Requires the context to be an ItemInfo. Its current values are copied
                        // into a fresh ItemInfo first, so each field below keeps its old value
                        // unless a parameter supplied a new one.
                        Generic.CopyValues((ItemInfo)context, item);
                        item.StateId = stateId.HasValue ? stateId.Value : item.StateId;
                        item.PriorityId = priorityId.HasValue ? priorityId.Value : item.PriorityId;
                        item.ImpactId = impactId.HasValue ? impactId.Value : item.ImpactId;
                        item.UrgencyId = urgencyId.HasValue ? urgencyId.Value : item.UrgencyId;
                        item.GroupId = groupId.HasValue ? groupId.Value : item.GroupId;
                        item.ResponsibleId = responsibleId.HasValue ? responsibleId.Value : item.ResponsibleId;
                        item.ReasonId = reasonId.HasValue ? reasonId.Value : item.ReasonId;
                        item.ServiceId = serviceId.HasValue ? serviceId.Value : item.ServiceId;
                        item.CategoryId = categoryId.HasValue ? categoryId.Value : item.CategoryId;
                        item.Commentary = !string.IsNullOrEmpty(commentary) ? commentary : item.Commentary;
                        // Additionals and ModifiedDate are set unconditionally, unlike the fields
                        // above.
                        item.Additionals = Additionals;
                        item.ModifiedDate = DateTime.Now;
                        module.Update(item);
                        break;
                    // Five action types share one path, and the related items are chosen by the
                    // kind of the context rather than by the action type.
                    case ASMS.Entities.ActionType.UpdateRelatedItem:
                    case ASMS.Entities.ActionType.UpdateRelatedArticle:
                    case ASMS.Entities.ActionType.UpdateRelatedEvent:
                    case ASMS.Entities.ActionType.UpdateRelatedCI:
                    case ASMS.Entities.ActionType.UpdateRelatedAsset:
                        List<ItemOpened> result = new List<ItemOpened>();
                        // ItemType must be set here. relationId must be supplied for every kind
                        // except ServicesCatalog, and isReverse for the case-like kinds; otherwise
                        // .Value throws and the exception goes to the handler.
                        switch (ItemType.Value)
                        {
                            case RenlazaType.Article:
                                result = module.ListbyArticleRules(itemId.Value, relationId.Value);
                                break;
                            case RenlazaType.ServicesCatalog:
                                result = module.ListbyServiceRules(itemId.Value);
                                break;
                            case RenlazaType.Event:
                                result = module.ListbyEventRules(itemId.Value, relationId.Value);
                                break;
                            case RenlazaType.Asset:
                            case RenlazaType.CI:
                                result = module.ListbyCIRules(itemId.Value, relationId.Value);
                                break;
                            case RenlazaType.Case:
                            case RenlazaType.Request:
                            case RenlazaType.Incident:
                            case RenlazaType.Task:
                            case RenlazaType.Problem:
                            case RenlazaType.Release:
                            case RenlazaType.ReleaseCatalog:
                                // When isReverse is true, items are listed through
                                // ListbyChildRules; when false, through ListbyParentRules.
                                if (isReverse.Value)
                                    result = module.ListbyChildRules(itemId.Value, relationId.Value);
                                else
                                    result = module.ListbyParentRules(itemId.Value, relationId.Value);
                                break;
                        }

                        // For a kind not covered above, result stays the empty list and nothing is
                        // updated.
                        foreach (ItemOpened relatedItem in result)
                        {
                            // Only related items whose ModelId equals the modelId parameter are
                            // changed; when no modelId was given, the comparison is against null.
                            if (relatedItem.ModelId == modelId)
                            {
                                // Follows the same keep-unless-supplied rule as the UpdateItem
                                // branch, and each matched item is saved with its own Update call.
                                relatedItem.StateId = stateId.HasValue ? stateId.Value : relatedItem.StateId;
                                relatedItem.PriorityId = priorityId.HasValue ? priorityId.Value : relatedItem.PriorityId;
                                relatedItem.ImpactId = impactId.HasValue ? impactId.Value : relatedItem.ImpactId;
                                relatedItem.UrgencyId = urgencyId.HasValue ? urgencyId.Value : relatedItem.UrgencyId;
                                relatedItem.GroupId = groupId.HasValue ? groupId.Value : relatedItem.GroupId;
                                relatedItem.ResponsibleId = responsibleId.HasValue ? responsibleId.Value : relatedItem.ResponsibleId;
                                relatedItem.ReasonId = reasonId.HasValue ? reasonId.Value : relatedItem.ReasonId;
                                relatedItem.ServiceId = serviceId.HasValue ? serviceId.Value : relatedItem.ServiceId;
                                relatedItem.CategoryId = categoryId.HasValue ? categoryId.Value : relatedItem.CategoryId;
                                relatedItem.Commentary = !string.IsNullOrEmpty(commentary) ? commentary : relatedItem.Commentary;
                                relatedItem.Additionals = Additionals;
                                relatedItem.ModifiedDate = DateTime.Now;
                                module.Update(relatedItem);
                            }
                        }
                        break;
                    // Creates a new item from the parameters and then relates it to the context
                    // item.
                    case ASMS.Entities.ActionType.CreateChildCase:
                    case ASMS.Entities.ActionType.CreateChildIncident:
                    case ASMS.Entities.ActionType.CreateChildProblem:
                    case ASMS.Entities.ActionType.CreateChildRequest:
                    case ASMS.Entities.ActionType.CreateChildTask:
                        // Only state, urgency, service, category, subject, description, kind,
                        // project and additional fields are set. The priority, impact, group,
                        // responsible and reason parameters are not used on this path, and absent
                        // ids are passed through as null.
                        ItemOpened relatedItem1 = new ItemOpened();
                        relatedItem1.StateId = stateId;
                        relatedItem1.UrgencyId = urgencyId;

                        relatedItem1.ServiceId = serviceId;
                        relatedItem1.CategoryId = categoryId;
                        relatedItem1.Subject = subject;
                        relatedItem1.Description = description;
                        relatedItem1.Type = Type.Value;
                        relatedItem1.ProjectId = projectId;
                        relatedItem1.Additionals = Additionals;

                        // The link step below reads relatedItem1.Id after Add, relying on Add to
                        // fill it in on the same object.
                        module.Add(relatedItem1);

                        // When Id is not greater than zero after Add, no relation is created. A
                        // ServicesCatalog context also matches no case, so its new item stays
                        // unlinked.
                        if (relatedItem1.Id > 0)
                            switch (ItemType.Value)
                            {
                                case RenlazaType.Article:
                                    module.AddArticle(relatedItem1.Id, itemId.Value, relationId.Value);
                                    break;
                                case RenlazaType.Event:
                                    module.AddEvent(relatedItem1.Id, itemId.Value, relationId.Value);
                                    break;
                                case RenlazaType.Asset:
                                case RenlazaType.CI:
                                    module.AddCI(relatedItem1.Id, itemId.Value, relationId.Value);
                                    break;
                                case RenlazaType.Case:
                                case RenlazaType.Incident:
                                case RenlazaType.Problem:
                                case RenlazaType.Request:
                                case RenlazaType.Task:
                                case RenlazaType.Release:
                                case RenlazaType.ReleaseCatalog:
                                    // Unlike the update branch, a missing isReverse counts as
                                    // false here, which puts the context item first and the new
                                    // item second. With isReverse true, the order is swapped.
                                    if (isReverse.GetValueOrDefault())
                                        module.AddItem(relatedItem1.Id, itemId.Value, relationId.Value);
                                    else
                                        module.AddItem(itemId.Value, relatedItem1.Id, relationId.Value);
                                    break;
                            }
                        break;
                }                
            }
            catch (Exception exception)
            {
                // Exceptions from reflection, casts, the aditionals JSON or the module calls all
                // end up here. Whether they propagate further depends on
                // ExceptionHandler.HandleException.
                ExceptionHandler.HandleException(exception);
            }            
        }
    }
}
