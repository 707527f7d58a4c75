/*
 * Business rules for updating, routing, reading and deleting items, and for linking CIs and events
 * to them. The public Update saves an item inside a database transaction. That save covers the
 * concurrency check, revision bump, warehouse copies, additional fields, times, approvals and
 * history. Once that transaction commits, Update closes tasks, creates task items from the model
 * through AddTasks, evaluates rules and verifies closure, all with the same timestamp. Reads look
 * in the opened-items store first and fall back to the last warehouse snapshot. GetObject also
 * stamps the concurrency time that the private Update later compares against.
 */
namespace Renlaza.QUAMELIO.Business.Rules
{
    using Renlaza.QUAMELIO.Data.Access;
    using Renlaza.QUAMELIO.Data.Context;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.QUAMELIO.Interfaces;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Reglas de negocio de Item
    /// </summary>
    public partial class Items : IItems, IEvaluable, IApprovable, IRelationable, IHistoriable
    {
        /// <summary>
        /// Añadir las tareas de items.
        /// </summary>
        /// <param name="item">Informción del ítem.</param>
        /// <param name="now">fecha de creación de la tarea.</param>
        private void AddTasks(ItemInfo item, DateTime now)
        {
            // The task definitions to instantiate; if no branch below applies, the list stays
            // empty and the method does nothing.
            List<TaskInfo> tasks = new List<TaskInfo>();
            List<ItemOpened> currentTasks = new List<ItemOpened>();
            // typeStart links the originating item to each new task, and typeNext links a
            // preceding task item to it. Either stays null when that link must not be made, which
            // the checks after AddInternal rely on.
            RelationTypeInfo typeStart = null;
            RelationTypeInfo typeNext = null;

            int? itemIdStart = null;
            int? itemIdNext = null;

            if (item.Type == RenlazaType.Task)
            {
                // Only a task on its first revision creates successors. It must carry the
                // definition id (AddInt4), the model id (AddInt5) and the parent type (AddInt6),
                // which the loop below writes on every task it creates.
                if (item.Rev == 1 && item.AddInt4 != null && item.AddInt5 != null && item.AddInt6 != null)
                {
                    // AddInt3 holds the parent item's id, written in the non-task branch of the
                    // loop, so successors hang from the same parent as the task that produced
                    // them.
                    itemIdStart = item.AddInt3;
                    typeStart = this.moduleRelation.GetBuiltin((RenlazaType)item.AddInt6, RenlazaType.Task);
                    typeNext = this.moduleRelation.GetBuiltin(RenlazaType.Task, RenlazaType.Task);
                    // Successor definitions of this task's definition within its model.
                    tasks = this.moduleTask.ListSuccessors((int)item.AddInt4, (int)item.AddInt5);
                }
            }
            else if (item.Rev == 1 && item.ModelId != null)
            {
                // First revision of a modelled item: the model's initial tasks are created under
                // the item itself. typeNext stays null here, so no task-to-task links are made.
                itemIdStart = item.Id;
                typeStart = this.moduleRelation.GetBuiltin(item.Type, RenlazaType.Task);
                tasks = this.moduleTask.ListInitialbyModel((int)item.ModelId);
            }
            else if (item.ModelId != null && item.StateId != null)
            {
                // Later revisions with a state: the tasks defined for the model's current state
                // are created, and each may be linked to its latest finished predecessor.
                itemIdStart = item.Id;
                typeStart = this.moduleRelation.GetBuiltin(item.Type, RenlazaType.Task);
                typeNext = this.moduleRelation.GetBuiltin(RenlazaType.Task, RenlazaType.Task);
                tasks = this.moduleTask.ListInitialbyStatus((int)item.ModelId, (int)item.StateId);
            }

            if (itemIdStart != null && typeStart != null)
            {
                // Existing task items already linked under the start item with the same relation
                // type. They are also the pool searched for predecessors in the loop.
                currentTasks = this.ListbyParentRules((int)itemIdStart, typeStart.Id);
                // Drops definitions that already have a task item, matched through the definition
                // id kept in AddInt4. Example: definitions 7 and 8 with an existing child whose
                // AddInt4 is 7 leave only 8 to create.
                tasks.RemoveAll(x => currentTasks.Select(y => y.AddInt4).Contains(x.Id));
            }

            foreach (var task in tasks)
            {
                // The new task inherits project, category, service, calendars and cost model from
                // the originating item. AddInt4, AddInt5 and AddInt7 record the definition, its
                // model and its profile; AddInt8 and AddStr2 record the state that produced it.
                ItemOpened newItem = new ItemOpened
                {
                    Type = RenlazaType.Task,
                    AuthorId = item.AuthorId,
                    ProjectId = item.ProjectId,
                    ModifierId = item.AuthorId,
                    ModelId = task.TaskModelId,
                    CategoryId = item.CategoryId,
                    ServiceId = item.ServiceId,
                    CalendarSlaId = item.CalendarSlaId,
                    CalendarOlaId = item.CalendarOlaId,
                    CalendarUcId = item.CalendarUcId,
                    CostModelId = item.CostModelId,
                    Description = task.Description ?? "",
                    DescriptionNoHtml = task.Description ?? "",
                    Subject = task.Name,
                    AddInt1 = task.Duration,
                    AddInt4 = task.Id,
                    AddInt5 = task.ModelId,
                    AddInt7 = task.ProfileId,
                    AddInt8 = item.StateId,
                    AddStr2 = item.StateName,
                    OpenedDate = now,
                    ModifiedDate = now
                };

                if (item.Type == RenlazaType.Task)
                {
                    // A successor copies the parent reference fields from the finishing task, so
                    // the whole chain points at the same original item.
                    newItem.AddStr1 = item.AddStr1;
                    newItem.AddInt3 = item.AddInt3;
                    newItem.AddInt6 = item.AddInt6;
                    // The successor's AddDate1 is taken from the finishing task's AddDate2.
                    newItem.AddDate1 = item.AddDate2;
                    // The finishing task becomes the predecessor link of the successor.
                    itemIdNext = item.Id;
                }
                else
                {
                    // These parent reference fields are what a task reads back when it later
                    // creates its own successors.
                    newItem.AddStr1 = item.IdbyProject;
                    newItem.AddInt3 = item.Id;
                    newItem.AddInt6 = (int)item.Type;

                    if (item.Rev == 1)
                    {
                        // On the first revision no predecessor can exist, so the task starts at
                        // the current time.
                        newItem.AddDate1 = now;
                    }
                    else
                    {
                        // Reset on every pass so a link found for one task is not reused for the
                        // next.
                        itemIdNext = null;
                        List<TaskInfo> predecessors = this.moduleTask.ListPredecessors(task.Id, (int)item.ModelId);
                        // Existing task items whose definition is a predecessor of this
                        // definition.
                        List<ItemOpened> newPredecessors = currentTasks.FindAll(x => predecessors.Select(y => y.Id).Contains((int)x.AddInt4));
                        // On nullable values LINQ Max returns null for an empty list or when every
                        // AddDate2 is null, which sends control to the else branch.
                        DateTime? maxDatePredecessor = newPredecessors.Max(y => y.AddDate2);

                        if (maxDatePredecessor != null)
                        {
                            // On equal dates Find returns the first matching item.
                            ItemOpened predecessorItem = newPredecessors.Find(x => x.AddDate2 == maxDatePredecessor);

                            if (predecessorItem != null)
                            {
                                itemIdNext = (int)predecessorItem.Id;
                            }

                            // The start date is the later of the latest predecessor's AddDate2 and
                            // now. Example: a predecessor date two hours ahead wins, and a past
                            // date gives now.
                            if (maxDatePredecessor > now)
                            {
                                newItem.AddDate1 = maxDatePredecessor;
                            }
                            else
                            {
                                newItem.AddDate1 = now;
                            }
                        }
                        else
                        {
                            // With no dated predecessor the task starts now and gets no
                            // task-to-task link.
                            newItem.AddDate1 = now;
                        }
                    }
                }

                // Persists the task item. The Id read on the next lines is used as the target of
                // the relations.
                this.AddInternal(newItem, now);

                if (itemIdStart != null && typeStart != null)
                {
                    // Links the originating item (or the parent, for successors) to the new task.
                    this.AddItem((int)itemIdStart, (int)newItem.Id, (int)typeStart.Id, (int)item.AuthorId, now);
                }

                if (itemIdNext != null && typeNext != null)
                {
                    // Links the predecessor task item to the new task when one was found and the
                    // case sets typeNext.
                    this.AddItem((int)itemIdNext, (int)newItem.Id, typeNext.Id, (int)item.AuthorId, now);
                }
            }
        }

        /// <summary>
        /// Revisión de items en el rol para posible reasignación.
        /// </summary>
        /// <param name="routing">Información de la regla.</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void Route(RoutingManualInfo routing)
        {
            // The same timestamp is used for the routing record and the item's modification date.
            DateTime date = DateTime.Now;
            routing.CreateUser = Generic.GetCurrentUser();
            routing.Date = date;

            // When no opened item exists for the case, nothing is updated and no routing or
            // history record is written.
            ItemOpened item = this.moduleOpened.GetObject(routing.CaseId);

            if (item != null)
            {
                item.ResponsibleId = routing.UserReplace;
                item.ModifiedDate = date;
                // The item is saved before the manual routing and the reason are recorded.
                this.Update(item);

                this.moduleRouting.AddManual(routing);

                HistoryDetailInfo newValue = new HistoryDetailInfo
                {
                    OldValue = "",
                    FieldName = "ReassignmentReason",
                    NewValue = routing.CauseName
                };

                // The reassignment reason is stored as a history detail with an empty old value.
                this.moduleHistory.AddDetail(item.Id, item.Type, newValue);
            }
        }

        /// <summary>
        /// Revisión de items en el rol para posible reasignacion.
        /// </summary>
        /// <param name="routing">Información de la regla.</param>
        /// <param name="configs">Configuración de las reglas de reasignación.</param>
        public void Route(RoutingInfo routing, List<RoutingConfigInfo> configs)
        {
            DateTime date = DateTime.Now;
            // Each opened item whose responsible is the routed user is reconsidered.
            foreach (var item in this.moduleOpened.ListRules(x => x.ResponsibleId == routing.UserId))
            {
                BalanceType? balanceType = routing.Balance;
                // A config matching the item's type, project and group overrides the routing's
                // default balance.
                RoutingConfigInfo config = configs.Find(x => x.CaseType == item.Type && x.ProjectId == item.ProjectId && x.GroupId == item.GroupId);
                if (config != null)
                {
                    balanceType = config.Balance;
                }

                if (balanceType != null)
                {
                    switch (balanceType)
                    {
                        case BalanceType.Users:
                        case BalanceType.Week:
                        case BalanceType.Month:
                            // Balancing by users, week or month needs both group and project.
                            // Without them, ResponsibleId keeps its current value.
                            if (item.GroupId != null && item.ProjectId != null)
                            {
                                item.ResponsibleId = this.GetResponsible((int)item.GroupId, (int)item.ProjectId, item.Type, balanceType);
                            }

                            break;
                        case BalanceType.Role:
                            // Role balancing assigns the config's user, so it only acts when a
                            // matching config was found.
                            if (config != null)
                            {
                                item.ResponsibleId = config.UserId;
                            }

                            break;
                    }
                }

                // When no balance applied, ResponsibleId still holds routing.UserId, so the item
                // is saved and logged with that same user as replacement. A null result from
                // GetResponsible skips the save.
                if (item.ResponsibleId != null)
                {
                    item.ModifiedDate = date;
                    this.Update(item);

                    HistoryDetailInfo newValue = new HistoryDetailInfo
                    {
                        OldValue = "",
                        FieldName = "ReassignmentReason",
                        NewValue = routing.CauseName
                    };

                    this.moduleHistory.AddDetail(item.Id, item.Type, newValue);

                    RoutingExecInfo routingexec = new RoutingExecInfo
                    {
                        RoutingId = routing.Id,
                        CaseId = item.Id,
                        CaseType = item.Type,
                        UserReplace = (int)item.ResponsibleId,
                        UserInactive = (int)routing.UserId,
                        Date = DateTime.Now
                    };

                    // UserReplace records the new responsible and UserInactive the routed user.
                    this.moduleRouting.AddExec(routingexec);
                }
            }
        }

        /// <summary>
        /// Método de actualización de iTem
        /// </summary>
        /// <param name="item">información del item</param>
        /// <returns>item actualizado</returns>
        [ExceptionCallHandler(PolicyType.Business)]
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Items.Update")]
        public ItemInfo Update(ItemInfo item)
        {
            DateTime now = DateTime.Now;

            // The transactional save runs first. The follow-up steps below read its reloaded
            // result, including the new revision and state.
            ItemInfo value = this.Update(item, now);

            // These steps run after the save has committed and receive the same timestamp, so
            // created tasks share the item's modification time.
            this.CloseTasks(value);
            this.AddTasks(value, now);
            this.EvaluateRules(value);
            this.VerifyClosed(value, now);

            return value;
        }

        /// <summary>
        /// Método que consulta la integración activa del usuario actual para el tipo de caso correspondiente.
        /// </summary>
        /// <param name="type">Tipo de caso que permite identificar la integración parametrizada</param>
        /// <returns>Retorna los paramétros de la integración o null si la integración no fue configurada</returns>
        private IntegrationInfo GetIntegration(RenlazaType type)
        {
            // Stays null when there is no current user or the integration found is inactive.
            IntegrationInfo integration = null;

            if (Generic.GetCurrentUser() != null)
            {
                IntegrationInfo integrationInfo = this.moduleIntegrations.GetbyUser((int)Generic.GetCurrentUser(), type);

                if (integrationInfo != null && integrationInfo.IsActive)
                {
                    integration = integrationInfo;
                }
            }

            return integration;
        }

        /// <summary>
        /// Metod de actualización de items
        /// </summary>
        /// <param name="item">Item con información a actualizar</param>
        /// <param name="projectId">id del proyecto</param>
        /// <returns>item actualizado.</returns>
        [ExceptionCallHandler(PolicyType.Business)]
        public ItemInfo UpdateImport(ItemInfo item, int projectId)
        {
            DateTime now = DateTime.Now;
            // Completes the item for the given project before saving. The import path skips the
            // task and rule steps of the public Update.
            this.Complete(item, null, projectId, false, false);
            ItemInfo value = this.Update(item, now);
            this.VerifyClosed(value, now);

            return value;
        }

        /// <summary>
        /// Método de actualización de iTem
        /// </summary>
        /// <param name="item">información del item</param>
        /// <param name="now">fecha de actualización</param>
        /// <returns>item actualizado</returns>
        private ItemInfo Update(ItemInfo item, DateTime now)
        {
            ItemInfo data = null;
            // Every write below shares this transaction. Any exception rolls it back and is
            // rethrown.
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    ItemInfo itemInfo = this.moduleOpened.GetCompleteObject(item.Id);

                    // valida la  concurrencia de la data.
                    DateTime? modif = this.moduleConcurrency.GetConcurrency(itemInfo.Type, itemInfo.Id);
                    // Rejects the save when the recorded concurrency time is earlier than the
                    // stored modification date. Example: recorded 10:00 and stored 10:05 throws;
                    // recorded 10:05 and stored 10:05 proceeds.
                    if (modif.HasValue && itemInfo.ModifiedDate.HasValue && modif.Value < itemInfo.ModifiedDate.Value)
                    {
                        throw new ConcurrencyException("Modificacion");
                    }

                    // Caller-supplied modification date and modifier are kept; only missing ones
                    // are filled.
                    item.ModifiedDate = item.ModifiedDate ?? now;
                    item.ModifierId = item.ModifierId ?? Generic.GetCurrentUser();
                    item.PreviousStateId = itemInfo.StateId;
                    // A stored item without revision becomes revision 1; otherwise the revision is
                    // incremented.
                    item.Rev = itemInfo.Rev == null ? 1 : itemInfo.Rev + 1;
                    item.IdbyProject = null;

                    List<string> includes = new List<string> { "ResponsibleId", "GroupId", "ProviderId", "UnitId", "UcId", "OlaId", "StateId", "ReasonId", "CategoryId", "ServiceId", "ImpactId", "UrgencyId", "PriorityId", "RegistryTypeId", "CustomerId", "CompanyId", "CiId", "SlaId" };

                    // Starts from a copy of the stored item and copies the incoming values onto
                    // it, passing the listed identifier fields to CopyValues.
                    ItemOpened newItem = new ItemOpened(itemInfo);
                    Generic.CopyValues(item, newItem, includes);

                    NoteType noteType = NoteType.ItemChange;

                    // A type change switches the history note kind and applies ChangeType before
                    // defaults are set.
                    if (itemInfo.Type != newItem.Type)
                    {
                        noteType = NoteType.ItemChangeType;
                        this.ChangeType(newItem);
                    }

                    this.SetDefaults(newItem);

                    // A state change issues a new survey token for the new state.
                    if (itemInfo.StateId != newItem.StateId)
                    {
                        newItem.SurveyToken = this.moduleSurvey.AddbyItem(newItem.Type, newItem.Id, newItem.ModelId, newItem.StateId);
                    }

                    this.CalcuteCost(newItem);
                    this.moduleOpened.Update(newItem);

                    // Reloaded so that history, warehouse and the caller see the stored values.
                    data = this.moduleOpened.GetCompleteObject(newItem.Id);

                    // Closing date is set on the reloaded object before the warehouse rows are
                    // built from it.
                    if (data.isClosed)
                    {
                        data.ClosedDate = now;
                    }

                    // Actualizar LastDW
                    ItemDWLastInfo dwLastInfo = new ItemDWLastInfo(data);
                    this.moduleDWLast.Update(dwLastInfo);

                    // Insertar en DW
                    ItemDWInfo dwInfo = new ItemDWInfo(data);
                    this.moduleDW.Add(dwInfo);

                    // Actualizar fecha modificación x item
                    this.moduleConcurrency.SetConcurrency(newItem.Type, newItem.Id);

                    // Two comparisons with different exclusion sets: one feeds the history note,
                    // the other is returned as the changes to notify.
                    List<HistoryDetailInfo> diferencias = this.moduleHistory.GetDiferences(itemInfo, data, this.GetExclutions());
                    data.Changes = this.moduleHistory.GetDiferences(itemInfo, data, this.GetChangeExclutions()); // Indica los campos que son notificables para el usuario.

                    // Actualizar los campos adicionales
                    List<HistoryDetailInfo> additionalHists = new List<HistoryDetailInfo>();
                    // After a type or model change the old type and model are passed so additional
                    // fields can be mapped from the previous definition.
                    if (itemInfo.Type != newItem.Type || itemInfo.ModelId != newItem.ModelId)
                    {
                        additionalHists = this.moduleFields.UpdatebyItem(item.Additionals, newItem.Id, newItem.Type, null, newItem.ModelId, itemInfo.Type, itemInfo.ModelId);
                    }
                    else
                    {
                        additionalHists = this.moduleFields.UpdatebyItem(item.Additionals, newItem.Id, newItem.Type, null, newItem.ModelId, null, null);
                    }

                    diferencias.AddRange(additionalHists);

                    if (item.Additionals != null)
                    {
                        // The incoming additional values are appended to those already loaded on
                        // the reloaded item.
                        data.Additionals.AddRange(item.Additionals);
                    }

                    // Actualizar tiempos
                    if (itemInfo.Type != newItem.Type || itemInfo.ModelId != newItem.ModelId)
                    {
                        this.moduleTimes.AddbyItem(
                            newItem.Id, 
                            newItem.Type, 
                            newItem.SlaId, 
                            newItem.OlaId, 
                            newItem.UcId,
                            (int)newItem.StateId,
                            newItem.CalendarSlaId,
                            newItem.CalendarOlaId,
                            newItem.CalendarUcId, 
                            (int)newItem.ModelId, 
                            newItem.CategoryId, 
                            newItem.PriorityId,
                            now);
                    }
                    else if (itemInfo.StateId != newItem.StateId || itemInfo.SlaId != newItem.SlaId || itemInfo.PriorityId != newItem.PriorityId)
                    {
                        // SLA times are recalculated only when SLA or priority changed. Example: a
                        // state change alone passes false.
                        bool recalSla = itemInfo.SlaId != newItem.SlaId || itemInfo.PriorityId != newItem.PriorityId;
                        this.moduleTimes.UpdatebyItem(
                            newItem.Id,
                            newItem.Type,
                            newItem.SlaId,
                            newItem.OlaId,
                            newItem.UcId,
                            (int)newItem.StateId,
                            (int)itemInfo.StateId,
                            newItem.CalendarSlaId,
                            newItem.CalendarOlaId,
                            newItem.CalendarUcId, 
                            newItem.PriorityId,
                            now,
                            recalSla);
                    }

                    // Actualizar aprobaciones
                    if (itemInfo.StateId != newItem.StateId)
                    {
                        this.moduleApprovals.AddbyItem(
                            newItem.Id,
                            (int)newItem.StateId,
                            newItem.Type,
                            newItem.ProjectId,
                            newItem.ModelId,
                            data,
                            newItem.ServiceId,
                            item.CustomerId,
                            item.ResponsibleId);
                    }

                    // A history note is written only when at least one field or additional value
                    // differs.
                    if (diferencias.Count > 0)
                    {
                        HistoryInfo history = new HistoryInfo
                        {
                            Date = data.ModifiedDate,
                            Type = noteType,
                            UserId = (int)data.ModifierId,
                            ItemId = data.Id,
                            ItemRev = data.Rev,
                            Visible = true,
                            ItemType = data.Type,
                            Details = diferencias
                        };

                        this.moduleHistory.AddNote(history, now, false);
                    }

                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }

            return data;
        }

        /// <summary>
        /// Eliminación de un item.
        /// </summary>
        /// <param name="id">id del item.</param>
        [ExceptionCallHandler(PolicyType.Business)]
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Items.Delete")]
        public void Delete(int id)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    // A missing id commits an empty transaction without error.
                    ItemOpened item = this.moduleOpened.GetObject(id);

                    if (item != null)
                    {
                        // Self relations are removed per built-in relation type of the item's
                        // type.
                        foreach (var relationType in this.moduleRelation.ListBuiltin(item.Type))
                        {
                            this.moduleSelfOpened.DeletebyType(id, relationType.Id);
                        }

                        // Dependent records and the last warehouse snapshot are removed before the
                        // opened item itself.
                        this.moduleFields.DeletebyItem(id, item.Type);
                        this.moduleApprovals.DeletebyItem(id, item.Type);
                        this.moduleTimes.DeletebyItem(id, item.Type);
                        this.moduleHistory.DeletebyItem(id, item.Type);
                        this.moduleFiles.DeletebyItem(id, item.Type);
                        this.moduleDWLast.Delete(id);
                        this.moduleOpened.Delete(item);
                    }

                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// obtener el item por id.
        /// </summary>
        /// <param name="id">id del item.</param>
        /// <returns>Información del item.</returns>
        [ExceptionCallHandler(PolicyType.Business)]
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Items.GetObject")]
        public ItemInfo GetObject(int id)
        {
            // Open items come first; closed ones are read from the last warehouse snapshot.
            ItemInfo item = this.moduleOpened.GetCompleteObject(id);

            if (item == null)
            {
                item = this.moduleDWLast.GetObject(id);
            }

            if (item != null)
            {
                // Actualizar fecha modificación para controlar la concurrencia.
                this.moduleConcurrency.SetConcurrency(item.Type, item.Id);
            }

            return item;
        }

        /// <summary>
        /// obtener la descripcion.
        /// </summary>
        /// <param name="id">id del item.</param>
        /// <returns>Información del item.</returns>
        [ExceptionCallHandler(PolicyType.Business)]
        public string GetDescription(int id)
        {
            // Only opened items are searched; an unknown id returns an empty string.
            string description = "";
            ItemOpened item = this.moduleOpened.GetObject(id);

            if (item != null)
            {
                description = item.Description;
            }

            return description;
        }

        /// <summary>
        /// obtener el responsable por id.
        /// </summary>
        /// <param name="id">id del item.</param>
        /// <returns>Información del item.</returns>
        public ItemInfo GetResponsible(int id)
        {
            ItemInfo item = null;
            // Obtiene la información del item desde la tabla de Abiertos
            item = this.moduleOpened.GetResponsible(id);

            // Si no esta entonces busca en la tab la de DW
            if (item == null)
            {
                // Falls back to the last warehouse snapshot when the item is not open.
                item = this.moduleDWLast.GetResponsible(id);
            }

            return item;
        }

        /// <summary>
        /// obtener el estado por id.
        /// </summary>
        /// <param name="id">id del item.</param>
        /// <returns>Información del item.</returns>
        public ItemInfo GetState(int id)
        {
            ItemInfo item = null;
            item = this.moduleOpened.GetState(id);
            if (item == null)
            {
                // Falls back to the last warehouse snapshot when the item is not open.
                item = this.moduleDWLast.GetState(id);
            }

            return item;
        }

        /// <summary>
        /// método que se encarga de añadir un ci.
        /// </summary>
        /// <param name="itemId">id del item.</param>
        /// <param name="ciId">id del ci.</param>
        /// <param name="relationId">id de la relación.</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void AddCI(int itemId, int ciId, int relationId)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    DateTime date = DateTime.Now;
                    int? user = Generic.GetCurrentUser();

                    // Without a current user no write and no commit happen.
                    if (user != null)
                    {
                        RelationTypeInfo type = this.moduleRelation.GetObject(relationId);

                        UserInfo userObject = this.moduleUsers.GetObject(user.Value);

                        // An unknown relation type or user commits without adding anything.
                        if (type != null && userObject != null)
                        {
                            this.moduleCIOpened.Add(
                                itemId,
                                ciId,
                                relationId,
                                user.Value,
                                date);

                            // The warehouse row also stores the user name and the relation's
                            // source and target names.
                            this.moduleCIDW.Add(
                                itemId,
                                ciId,
                                relationId,
                                user.Value,
                                userObject.Name,
                                type.SourceName,
                                type.TargetName,
                                date);

                            // Records the new relation as a note on the item.
                            this.AddRelationNote(
                                itemId,
                                ciId,
                                RenlazaType.CI,
                                relationId,
                                NoteType.ItemCIAdd,
                                user.Value,
                                date);
                        }

                        dbContextTransaction.Commit();
                    }
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// <![CDATA[Add a Relationship to an Event.]]>
        /// </summary>
        /// <param name="itemId">Item Identifier.</param>
        /// <param name="eventId">Event Identifier.</param>
        /// <param name="relationId">Relationship Identifier.</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void AddEvent(int itemId, int eventId, int relationId)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    DateTime date = DateTime.Now;
                    int? user = Generic.GetCurrentUser();

                    if (user != null)
                    {
                        RelationTypeInfo type = this.moduleRelation.GetObject(relationId);

                        UserInfo userObject = this.moduleUsers.GetObject(user.Value);

                        if (type != null && userObject != null)
                        {
                            // The event id comes first here, unlike AddCI where the item id comes
                            // first.
                            this.moduleEventOpened.Add(
                                eventId,
                                itemId,
                                relationId,
                                user.Value,
                                date);

                            // The warehouse row also stores the user name and the relation's
                            // source and target names.
                            this.moduleEventDW.Add(
                                eventId,
                                itemId,
                                relationId,
                                user.Value,
                                userObject.Name,
                                type.SourceName,
                                type.TargetName,
                                date);

                            // Records the new relation as a note on the item.
                            this.AddRelationNote(
                                itemId,
                                eventId,
                                RenlazaType.Event,
                                relationId,
                                NoteType.ItemCIAdd,
                                user.Value,
                                date);
                        }

                        // Commit happens only when a current user exists; otherwise nothing is
                        // written.
                        dbContextTransaction.Commit();
                    }
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }
    }
}
