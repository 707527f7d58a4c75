/*
 * Applies one rule action to an item: it reads an ItemInfo context and a dictionary of string
 * parameters, then updates that item, updates its related items of one model, or creates a related
 * child task and links it to the item. Initialize must run first, because it resolves the lazily
 * built IItems module that every branch writes through. ExecuteAction parses each optional
 * parameter into a nullable value and then switches on the parsed action type. Any exception
 * thrown along the way is handed to ExceptionHandler under the Service policy.
 */
using System;
using System.Collections.Generic;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;
using Microsoft.Practices.Unity;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Clase de TaskAction para QUAMELIO
    /// </summary>
    public class TaskAction : RuleActionContext
    {
        #region Properties

        /// <summary>
        /// Instancia de modulo de item
        /// </summary>
        private Lazy<IItems> lazyModule;

        /// <summary>
        /// Propiedad para acceder al modulo de item
        /// </summary>
        private IItems module
        {
            get
            {
                // The module is created on the first read of Value, so the first action that
                // writes an item pays its construction cost; before Initialize runs, lazyModule is
                // null.
                return lazyModule.Value;
            }
        }

        #endregion

        #region Implementacion de Abstract methods

        /// <summary>
        /// Metodo de inicializacion
        /// </summary>
        protected override void Initialize()
        {
            // Resolving a Lazy wrapper from the container means IItems is not built until a branch
            // of ExecuteAction actually uses it.
            lazyModule = Container.Resolve<Lazy<IItems>>();
        }

        /// <summary>
        /// Metodo encargado de configurar las tareas como tal 
        /// </summary>
        /// <param name="context"> Es el item de tipo itemInfo que se te va aplicar la regla </param>
        /// <param name="parameters">Parametros de la regla</param>
        protected override void ExecuteAction(object context, System.Collections.Generic.Dictionary<string, string> parameters)
        {
            try
            {
                // Every field is nullable so that a missing or unparsable parameter stays null; in
                // the update branches null means "keep the item's current value".
                int? itemId = null;
                int? projectId = null;
                int? stateId = null;
                int? groupId = null;
                int? responsibleId = null;
                int? reasonId = null;
                int? modelId = null;
                int? duration = null;
                int? serviceId = null;
                int? categoryId = null;
                int? relationId = null;
                int? slaId = null;

                var subject = string.Empty;
                var description = string.Empty;
                bool? isReverse = null;
                // Captured once, so the child created below gets the time the action started as
                // its AddDate1.
                DateTime addDate = DateTime.Now;
                RenlazaType? typechild = RenlazaType.Task;
                ActionType? actionType = null;
                // Shared out target for every integer TryParse below; each successful parse copies
                // it out right away.
                int tempType;

                // A context that is not an ItemInfo throws InvalidCastException here, which the
                // catch at the end receives.
                var model = (ItemInfo)context;

                itemId = model.Id;
                serviceId = model.ServiceId;
                categoryId = model.CategoryId;
                slaId = model.SlaId;

                // If actionTypeId is missing or not an integer (for example "abc"), actionType
                // stays null and no switch case runs, so the action does nothing. An integer with
                // no matching enum member also matches no case.
                if (parameters.ContainsKey("actionTypeId") && int.TryParse(parameters["actionTypeId"], out tempType))
                {
                    actionType = (ActionType)tempType;
                }

                if (parameters.ContainsKey("projectId") && int.TryParse(parameters["projectId"], out tempType))
                {
                    projectId = tempType;
                }

                if (parameters.ContainsKey("stateId") && int.TryParse(parameters["stateId"], out tempType))
                {
                    stateId = tempType;
                }

                if (parameters.ContainsKey("groupId") && int.TryParse(parameters["groupId"], out tempType))
                {
                    groupId = tempType;
                }

                if (parameters.ContainsKey("responsibleId") && int.TryParse(parameters["responsibleId"], out tempType))
                {
                    responsibleId = tempType;
                }

                if (parameters.ContainsKey("reasonId") && int.TryParse(parameters["reasonId"], out tempType))
                {
                    reasonId = tempType;
                }

                if (parameters.ContainsKey("modelId") && int.TryParse(parameters["modelId"], out tempType))
                {
                    modelId = tempType;
                }

                if (parameters.ContainsKey("duration") && int.TryParse(parameters["duration"], out tempType))
                {
                    duration = tempType;
                }

                if (parameters.ContainsKey("relationId") && int.TryParse(parameters["relationId"], out tempType))
                {
                    relationId = tempType;
                }

                // bool.TryParse accepts "true" or "false" in any letter case; a value such as "1"
                // fails and leaves isReverse null.
                if (parameters.ContainsKey("isReverse") && bool.TryParse(parameters["isReverse"], out bool tempBool))
                {
                    isReverse = tempBool;
                }

                if (parameters.ContainsKey("subject"))
                {
                    // The subject template is passed through Generic.ReplaceText with the item as
                    // context; the result is used only when a child is created.
                    subject = Generic.ReplaceText(context, parameters["subject"], null, null, null);
                }

                if (parameters.ContainsKey("description"))
                {
                    description = Generic.ReplaceText(context, parameters["description"], null, null, null);
                }

                switch (actionType)
                {
                    case ActionType.UpdateItem:
                        {
                            ItemOpened update = new ItemOpened(model);
                            // Example: stateId "5" sets StateId to 5; with no stateId the value
                            // copied from the model is kept. The same rule applies to the next
                            // four fields, and duration goes into AddInt1.
                            update.StateId = stateId.HasValue ? stateId.Value : update.StateId;
                            update.GroupId = groupId.HasValue ? groupId.Value : update.GroupId;
                            update.ResponsibleId = responsibleId.HasValue ? responsibleId.Value : update.ResponsibleId;
                            update.ReasonId = reasonId.HasValue ? reasonId.Value : update.ReasonId;
                            update.AddInt1 = duration.HasValue ? duration.Value : update.AddInt1;
                            update.ModifiedDate = DateTime.Now;

                            module.Update(update);

                            break;
                        }

                    case ActionType.UpdateItemChild:
                        {
                            List<ItemOpened> Items = new List<ItemOpened>();
                            // This branch needs isReverse, itemId and relationId to have values; a
                            // missing one throws InvalidOperationException from .Value. True reads
                            // ListbyChildRules, otherwise ListbyParentRules.
                            if (isReverse.Value)
                                Items = module.ListbyChildRules(itemId.Value, relationId.Value);
                            else
                                Items = module.ListbyParentRules(itemId.Value, relationId.Value);


                            foreach (var item in Items)
                            {
                                // This is a lifted nullable comparison: with no modelId parameter,
                                // only items whose ModelId is also null are updated.
                                if (item.ModelId == modelId)
                                {
                                    item.StateId = stateId.HasValue ? stateId.Value : item.StateId;
                                    item.GroupId = groupId.HasValue ? groupId.Value : item.GroupId;
                                    item.ResponsibleId = responsibleId.HasValue ? responsibleId.Value : item.ResponsibleId;
                                    item.ReasonId = reasonId.HasValue ? reasonId.Value : item.ReasonId;
                                    item.AddInt1 = duration.HasValue ? duration.Value : item.AddInt1;
                                    item.ModifiedDate = DateTime.Now;
                                    // Each matching item is saved with its own Update call, so an
                                    // exception part way leaves earlier items already saved.
                                    module.Update(item);
                                }
                            }


                            break;
                        }

                    case ActionType.CreateItemChild:
                        {
                            // The new task copies service, category and SLA from the parent item.
                            // AddInt3, AddStr1, AddInt6, AddInt8 and AddStr2 keep the parent's id,
                            // IdbyProject, type as an integer, state id and state name.
                            ItemOpened add = new ItemOpened()
                            {
                                StateId = stateId,
                                ServiceId = serviceId,
                                CategoryId = categoryId,
                                SlaId = slaId,
                                ModelId = modelId,
                                Subject = subject,
                                Description = description,
                                Type = typechild.Value,
                                ProjectId = projectId,
                                AddInt1 = duration,
                                AddInt3 = model.Id,
                                AddDate1 = addDate,
                                AddStr1 = model.IdbyProject,
                                AddInt6 = (int)model.Type,
                                AddInt8 = model.StateId,
                                AddStr2 = model.StateName,
                            };

                            module.Add(add);

                            // The link is made only when Add leaves a positive Id on the new
                            // object. Here a missing isReverse counts as false, so itemId is
                            // passed first; when true the new id is passed first.
                            if (add.Id > 0)
                            {
                                if (isReverse.GetValueOrDefault())
                                    module.AddItem(add.Id, itemId.Value, relationId.Value);
                                else
                                    module.AddItem(itemId.Value, add.Id, relationId.Value);
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not left to propagate from this block; they go to
                // ExceptionHandler under the Service policy.
                ExceptionHandler.HandleException(ex, PolicyType.Service);
            }

        }

        #endregion
    }
}
