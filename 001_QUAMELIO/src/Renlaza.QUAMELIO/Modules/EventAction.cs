/*
 * Runs a rule action against events: it reads the rule's string parameters, works out which record
 * triggered the rule, and then updates, closes or opens events through the lazily resolved IEvents
 * module. ExecuteAction first collects every optional value into nullables, then switches on
 * actionTypeId. An action type it does not handle does nothing. Any exception is passed to
 * ExceptionHandler and not rethrown.
 */
using System;
using System.Collections.Generic;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;
using Microsoft.Practices.Unity;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Accion de eventos
    /// </summary>
    public class EventAction : RuleActionContext
    {
        /// <summary>
        /// Gets or sets the modules.
        /// </summary>
        /// <value>The modules.</value>
        Lazy<IEvents> lazyModule;

        /// <summary>
        /// Gets or sets the modules.
        /// </summary>
        /// <value>The modules.</value>
        IEvents module { get { return this.lazyModule.Value; } }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            // Only the Lazy wrapper is resolved here, so the IEvents instance is created on first
            // use of module.
            this.lazyModule = this.Container.Resolve<Lazy<IEvents>>();
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        protected override void ExecuteAction(object context, Dictionary<string, string> parameters)
        {
            try
            {
                // Every value starts as null or empty, so a parameter that is missing or fails to
                // parse leaves it unset. The update branches treat that as "keep the current
                // value".
                int? id = null, projectId = null,
                    stateId = null, reasonId = null, priorityId = null, responsibleId = null, groupId = null;
                DateTime? createdDate = null;
                string identifier = string.Empty, machineName = string.Empty, logName = string.Empty, category = string.Empty;
                
                int? typeId = null, relationId = null;
                bool? isReverse = null;

                RenlazaType? relationType = null;
                ActionType? actionTypeId = null;
                int iaux;
                List<FieldDataInfo> aditonals = new List<FieldDataInfo>();
                var dat = DateTime.Now;
                var type = context.GetType();

                // For ItemOpened and CIOpenedInfo contexts, the id and relation type are read by
                // reflection from their Id and Type properties. These are needed later to find or
                // link related events.
                if (type.Name == "ItemOpened")
                {
                    id = (int?)type.GetProperty("Id").GetValue(context, null);
                    relationType = (RenlazaType)type.GetProperty("Type").GetValue(context, null);
                }
                else if (type.Name == "CIOpenedInfo")
                {
                    id = (int?)type.GetProperty("Id").GetValue(context, null);
                    relationType = (RenlazaType)type.GetProperty("Type").GetValue(context, null);
                }

                // An event context always counts as RenlazaType.Event. Any other context type
                // leaves id and relationType null.
                if (type.Name == "EventOpenedInfo")
                {
                    id = (int)type.GetProperty("Id").GetValue(context, null);
                    relationType = RenlazaType.Event;
                }
                if (parameters.ContainsKey("actionTypeId") && int.TryParse(parameters["actionTypeId"], out iaux))
                    actionTypeId = (ActionType)iaux;

                if (parameters.ContainsKey("projectId") && int.TryParse(parameters["projectId"], out iaux))
                    projectId = iaux;

                if (parameters.ContainsKey("stateId") && int.TryParse(parameters["stateId"], out iaux))
                    stateId = iaux;

                if (parameters.ContainsKey("reasonId") && int.TryParse(parameters["reasonId"], out iaux))
                    reasonId = iaux;

                // The priority is read from the key "prioriryId", spelled exactly that way, so a
                // rule that supplies "priorityId" has no effect here.
                if (parameters.ContainsKey("prioriryId") && int.TryParse(parameters["prioriryId"], out iaux))
                    priorityId = iaux;

                if (parameters.ContainsKey("responsibleId") && int.TryParse(parameters["responsibleId"], out iaux))
                    responsibleId = iaux;

                if (parameters.ContainsKey("groupId") && int.TryParse(parameters["groupId"], out iaux))
                    groupId = iaux;

                // dat is overwritten by TryParse, so createdDate is set only when the text parses.
                if (parameters.ContainsKey("createdDate") && DateTime.TryParse(parameters["createdDate"], out dat))
                    createdDate = dat;

                // The text parameters are passed through ReplaceText with the context before use;
                // the numeric ones are parsed directly.
                if (parameters.ContainsKey("identifier"))
                    identifier = context.ReplaceText(parameters["identifier"]);
                
                if (parameters.ContainsKey("machineName"))
                    machineName = context.ReplaceText(parameters["machineName"]);

                if (parameters.ContainsKey("logName"))
                    logName = context.ReplaceText(parameters["logName"]);

                if (parameters.ContainsKey("category"))
                    category = context.ReplaceText(parameters["category"]);

                if (parameters.ContainsKey("typeId") && int.TryParse(parameters["typeId"], out iaux))
                    typeId = iaux;

                if (parameters.ContainsKey("relationId") && int.TryParse(parameters["relationId"], out iaux))
                    relationId = iaux;

                bool bool_aux;

                if (parameters.ContainsKey("isReverse") && bool.TryParse(parameters["isReverse"], out bool_aux))
                    isReverse = bool_aux;

                // When "aditionals" is absent, the list stays empty. Both update paths still
                // assign it, so they set Additionals to an empty list.
                if (parameters.ContainsKey("aditionals"))
                {
                    aditonals = parameters["aditionals"].Deserialize<List<FieldDataInfo>>();
                    foreach (var item in aditonals)
                    {
                        // Only date-like fields with a value are converted with ToLocalTime; other
                        // field types and null dates are left as deserialized.
                        if (item.FieldType == FieldType.Date || item.FieldType == FieldType.EmailDate || item.FieldType == FieldType.DateTime)
                        {
                            if (item.DateValue != null)
                            {
                                item.DateValue = ((DateTime)item.DateValue).ToLocalTime();
                            }
                        }
                    }
                }

                switch (actionTypeId)
                {
                    case ActionType.UpdateEvent:
                        {
                            // Requires a context that casts to EventInfo, otherwise the cast
                            // throws and the catch block handles it. The copy receives the
                            // context's values, and each field is replaced only when its parameter
                            // parsed. For example, with only stateId=4 supplied, just StateId
                            // changes.
                            var eventDetailUpdate = new EventInfo();
                            ((EventInfo)context).CopyValues(eventDetailUpdate);

                            eventDetailUpdate.StateId = stateId.HasValue ? stateId.Value : eventDetailUpdate.StateId;
                            eventDetailUpdate.ReasonId = reasonId.HasValue ? reasonId.Value : eventDetailUpdate.ReasonId;
                            eventDetailUpdate.PriorityId = priorityId.HasValue ? priorityId.Value : eventDetailUpdate.PriorityId;
                            eventDetailUpdate.ResponsibleId = responsibleId.HasValue ? responsibleId.Value : eventDetailUpdate.ResponsibleId;
                            eventDetailUpdate.GroupId = groupId.HasValue ? groupId.Value : eventDetailUpdate.GroupId;
                            eventDetailUpdate.Additionals = aditonals;
                            this.module.Update(eventDetailUpdate);
                            break;
                        }
                    // These three action types share one path: find the events related to the
                    // triggering record, then apply the same field overrides to each. relationType
                    // must be set, so the context must be one of the three types recognised above.
                    case ActionType.AuxiliaryManagerEvent:
                    case ActionType.ResolveCloseEvent:
                    case ActionType.CloseEvent:
                        {
                            var events = new List<EventOpenedInfo>();
                            switch (relationType.Value)
                            {
                                // For an event, isReverse chooses the direction: true lists child
                                // events, false lists parent events, both filtered by relationId.
                                case RenlazaType.Event:
                                    if (isReverse.Value)
                                        events = this.module.ListbyChildRules(id.Value, relationId.Value);
                                    else
                                        events = this.module.ListbyParentRules(id.Value, relationId.Value);
                                    break;
                                case RenlazaType.CI:
                                    events = this.module.ListbyCIRules(id.Value, relationId.Value);
                                    break;
                                // Any record type not named in this switch leaves the list empty,
                                // so no event is updated.
                                case RenlazaType.Article:
                                case RenlazaType.BudgetItem:
                                case RenlazaType.Change:
                                case RenlazaType.Incident:
                                case RenlazaType.Problem:
                                case RenlazaType.Request:
                                    events = this.module.ListbyItemRules(id.Value, relationId.Value);
                                    break;
                            }

                            // Each listed event is updated on its own with one Update call, using
                            // the same override rules as UpdateEvent.
                            foreach (var eventDetail in events)
                            {
                                eventDetail.StateId = stateId.HasValue ? stateId.Value : eventDetail.StateId;
                                eventDetail.ReasonId = reasonId.HasValue ? reasonId.Value : eventDetail.ReasonId;
                                eventDetail.PriorityId = priorityId.HasValue ? priorityId.Value : eventDetail.PriorityId;
                                eventDetail.ResponsibleId = responsibleId.HasValue ? responsibleId.Value : eventDetail.ResponsibleId;
                                eventDetail.GroupId = groupId.HasValue ? groupId.Value : eventDetail.GroupId;
                                eventDetail.Additionals = aditonals;
                                this.module.Update(eventDetail);
                            }
                            break;
                        }
                    case ActionType.OpenEvent:
                        {
                            // The new event is built only from parameters, not from the context.
                            // Missing values stay null, and category is stored as SourceName.
                            var eventDetailInsert = new EventOpenedInfo();
                            eventDetailInsert.StateId = stateId;
                            eventDetailInsert.ReasonId = reasonId;
                            eventDetailInsert.PriorityId = priorityId;
                            eventDetailInsert.ResponsibleId = responsibleId;
                            eventDetailInsert.GroupId = groupId;

                            eventDetailInsert.ProjectId = projectId;
                            eventDetailInsert.Identifier = identifier;
                            eventDetailInsert.SourceName = category;
                            // typeId is cast straight to EventType with no range check. If it is
                            // absent, the type is null.
                            eventDetailInsert.Type = typeId.HasValue ? (EventType)typeId : new Nullable<EventType>();
                            eventDetailInsert.CreatedDate = createdDate;

                            eventDetailInsert.MachineName = machineName;
                            eventDetailInsert.LogName = logName;
                            eventDetailInsert.Additionals = aditonals;
                            this.module.Add(eventDetailInsert);

                            // Linking happens only when the inserted object carries a positive Id
                            // after Add. Only an Event relation creates a link; other relation
                            // types insert without one.
                            if (eventDetailInsert.Id > 0)
                            {
                                switch (relationType.Value)
                                {
                                    case RenlazaType.Event:
                                        // A missing isReverse counts as false, so the triggering
                                        // event is passed first. For example, with triggering id
                                        // 7, new Id 12 and isReverse true, the call is
                                        // AddEvent(12, 7, relationId).
                                        if (isReverse.GetValueOrDefault())
                                            this.module.AddEvent(eventDetailInsert.Id, id.Value, relationId.Value);
                                        else
                                            this.module.AddEvent(id.Value, eventDetailInsert.Id, relationId.Value);
                                        break;
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }
    }
}
