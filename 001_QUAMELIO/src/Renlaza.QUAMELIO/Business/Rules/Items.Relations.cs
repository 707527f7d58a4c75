using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Reglas de negocio de Item: relaciones, reapertura, cierre, contabilizacion y evaluacion de reglas.
    /// </summary>
    public partial class Items : IItems, IEvaluable, IApprovable, IRelationable, IHistoriable
    {
        #region Relaciones

        /// <summary>
        /// Relaciona dos casos.
        /// </summary>
        /// <param name="parentId">Id del caso padre</param>
        /// <param name="childId">Id del caso hijo</param>
        /// <param name="relationId">Id de la relacion</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void AddItem(int parentId, int childId, int relationId)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    // With no current user nothing is written and the transaction is never
                    // committed.
                    int? user = Generic.GetCurrentUser();

                    if (user != null)
                    {
                        // Runs inside this transaction, so the open relation, its warehouse row
                        // and the notes commit or roll back together.
                        this.AddItem(parentId, childId, relationId, user.Value, DateTime.Now);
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
        /// Relaciona dos casos: la relacion abierta, su registro historico y la nota en ambos casos.
        /// </summary>
        /// <param name="parentId">Id del caso padre</param>
        /// <param name="childId">Id del caso hijo</param>
        /// <param name="relationId">Id de la relacion</param>
        /// <param name="userId">Id del usuario que relaciona</param>
        /// <param name="now">Fecha de la relacion</param>
        private void AddItem(int parentId, int childId, int relationId, int userId, DateTime now)
        {
            RelationTypeInfo type = this.moduleRelation.GetObject(relationId);
            UserInfo userObject = this.moduleUsers.GetObject(userId);

            // A missing relation type or user skips the whole relation without raising an
            // exception.
            if (type != null && userObject != null)
            {
                // Order: open relation, then the warehouse row with the names copied at this
                // moment, then the notes.
                this.moduleSelfOpened.Add(parentId, childId, relationId, userId, now);
                this.moduleSelfDW.Add(parentId, childId, relationId, userId, userObject.Name, type.SourceName, type.TargetName, now);
                // The related object is resolved by the relation's target type.
                this.AddRelationNote(parentId, childId, type.TargetType, relationId, NoteType.ItemCIAdd, userId, now);
            }
        }

        /// <summary>
        /// Relaciona un caso con un articulo de la base de conocimiento.
        /// </summary>
        /// <param name="itemId">Id del caso</param>
        /// <param name="articleId">Id del articulo</param>
        /// <param name="relationId">Id de la relacion</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void AddArticle(int itemId, int articleId, int relationId)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    // One timestamp is shared by the relation, its warehouse row and the note.
                    DateTime date = DateTime.Now;
                    int? user = Generic.GetCurrentUser();

                    if (user != null)
                    {
                        RelationTypeInfo type = this.moduleRelation.GetObject(relationId);
                        UserInfo userObject = this.moduleUsers.GetObject(user.Value);

                        if (type != null && userObject != null)
                        {
                            this.moduleArticleOpened.Add(itemId, articleId, relationId, user.Value, date);
                            this.moduleArticleDW.Add(itemId, articleId, relationId, user.Value, userObject.Name, type.SourceName, type.TargetName, date);
                            this.AddRelationNote(itemId, articleId, RenlazaType.Article, relationId, NoteType.ItemCIAdd, user.Value, date);
                        }

                        // Commits even when the type or user was missing, in which case nothing
                        // was written.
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
        /// Actualiza la relacion entre casos.
        /// </summary>
        /// <param name="parentId">Id del caso padre</param>
        /// <param name="childId">Id del caso hijo</param>
        /// <param name="relationId">Id de la relacion</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void UpdateItem(int parentId, int childId, int relationId)
        {
            // Only the open relation table changes; no warehouse row or note is added.
            this.ChangeRelation(() => this.moduleSelfOpened.Update(parentId, childId, relationId));
        }

        /// <summary>
        /// Elimina la relacion entre dos casos.
        /// </summary>
        /// <param name="parentId">Id del caso padre</param>
        /// <param name="childId">Id del caso hijo</param>
        /// <param name="relationId">Id de la relacion</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void DeleteItem(int parentId, int childId, int relationId)
        {
            this.ChangeRelation(() => this.moduleSelfOpened.Delete(parentId, childId, relationId));
        }

        /// <summary>
        /// Elimina la relacion entre un caso y un articulo.
        /// </summary>
        /// <param name="itemId">Id del caso</param>
        /// <param name="articleId">Id del articulo</param>
        /// <param name="relationId">Id de la relacion</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void DeleteArticle(int itemId, int articleId, int relationId)
        {
            this.ChangeRelation(() => this.moduleArticleOpened.Delete(itemId, articleId, relationId));
        }

        /// <summary>
        /// Elimina la relacion entre un caso y un CI.
        /// </summary>
        /// <param name="itemId">Id del caso</param>
        /// <param name="ciId">Id del CI</param>
        /// <param name="relationId">Id de la relacion</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void DeleteCI(int itemId, int ciId, int relationId)
        {
            this.ChangeRelation(() => this.moduleCIOpened.Delete(itemId, ciId, relationId));
        }

        /// <summary>
        /// Elimina la relacion entre un evento y un caso.
        /// </summary>
        /// <param name="itemId">Id del caso</param>
        /// <param name="eventId">Id del evento</param>
        /// <param name="relationId">Id de la relacion</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void DeleteEvent(int itemId, int eventId, int relationId)
        {
            // The event module takes the event id first and the case id second.
            this.ChangeRelation(() => this.moduleEventOpened.Delete(eventId, itemId, relationId));
        }

        /// <summary>
        /// Ejecuta el cambio de una relacion dentro de una transaccion.
        /// </summary>
        /// <param name="change">Cambio a ejecutar</param>
        private void ChangeRelation(Action change)
        {
            // Any exception rolls back and is rethrown unchanged.
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    change();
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
        /// Agrega la nota de una nueva relacion en el caso y en el objeto relacionado.
        /// </summary>
        /// <param name="itemId">Id del caso</param>
        /// <param name="relatedId">Id del objeto relacionado</param>
        /// <param name="relatedType">Tipo del objeto relacionado, nombre con el que se registra su modulo relacionable</param>
        /// <param name="relationId">Id de la relacion</param>
        /// <param name="noteType">Tipo de nota</param>
        /// <param name="userId">Id del usuario</param>
        /// <param name="now">Fecha de la nota</param>
        private void AddRelationNote(int itemId, int relatedId, RenlazaType relatedType, int relationId, NoteType noteType, int userId, DateTime now)
        {
            // The relatable module is resolved from the container by the type's name, so each
            // RenlazaType used here needs a registration under that name.
            RelationableInfo related = this.Container.Resolve<IRelationable>(relatedType.ToString()).GetRelationObject(relatedId);
            this.moduleHistory.AddRelationNote(this.GetRelationObject(itemId), related, relationId, noteType, userId, now);
        }

        #endregion

        #region Consultas

        /// <summary>
        /// Lista los casos hijos de un caso por tipo de relacion.
        /// </summary>
        /// <param name="id">Id del caso padre</param>
        /// <param name="relationTypeId">Tipo de relacion</param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <returns>Lista de casos</returns>
        [ExceptionCallHandler(PolicyType.ServiceContract)]
        public List<ItemInfo> ListbyParent(int id, int relationTypeId, RepositoryType repository = RepositoryType.Available)
        {
            // The closed query only runs for Unified or Historic.
            return this.ListbyRepository(repository,
                () => this.moduleOpened.ListbyParent(id, relationTypeId).Cast<ItemInfo>(),
                () => this.moduleDWLast.ListbyClosedParent(id, relationTypeId).Cast<ItemInfo>());
        }

        /// <summary>
        /// Lista los casos hijos de un caso por tipo de caso.
        /// </summary>
        /// <param name="id">Id del caso padre</param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <returns>Lista de casos</returns>
        public List<ItemInfo> ListbyParent(int id, RenlazaType type, RepositoryType repository = RepositoryType.Available)
        {
            return this.ListbyRepository(repository,
                () => this.moduleOpened.ListbyParent(id, type).Cast<ItemInfo>(),
                () => this.moduleDWLast.ListbyClosedParent(id, type).Cast<ItemInfo>());
        }

        /// <summary>
        /// Lista los casos vinculados a un articulo por tipo de relacion.
        /// </summary>
        /// <param name="articleId">Id del articulo</param>
        /// <param name="relationTypeId">Tipo de relacion</param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <returns>Lista de casos</returns>
        [ExceptionCallHandler(PolicyType.ServiceContract)]
        public List<ItemInfo> ListbyArticle(int articleId, int relationTypeId, RepositoryType repository = RepositoryType.Available)
        {
            return this.ListbyRepository(repository,
                () => this.moduleOpened.ListbyArticle(articleId, relationTypeId).Cast<ItemInfo>(),
                () => this.moduleDWLast.ListbyClosedArticle(articleId, relationTypeId).Cast<ItemInfo>());
        }

        /// <summary>
        /// Lista los casos vinculados a un articulo por tipo de caso.
        /// </summary>
        /// <param name="articleId">Id del articulo</param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <returns>Lista de casos</returns>
        public List<ItemInfo> ListbyArticle(int articleId, RenlazaType type, RepositoryType repository = RepositoryType.Available)
        {
            return this.ListbyRepository(repository,
                () => this.moduleOpened.ListbyArticle(articleId, type).Cast<ItemInfo>(),
                () => this.moduleDWLast.ListbyClosedArticle(articleId, type).Cast<ItemInfo>());
        }

        /// <summary>
        /// Toma los casos abiertos, los cerrados o ambos segun el repositorio.
        /// </summary>
        /// <param name="repository">Repositorio de consulta</param>
        /// <param name="opened">Consulta de los casos abiertos</param>
        /// <param name="closed">Consulta de los casos cerrados</param>
        /// <returns>Lista de casos</returns>
        private List<ItemInfo> ListbyRepository(RepositoryType repository, Func<IEnumerable<ItemInfo>> opened, Func<IEnumerable<ItemInfo>> closed)
        {
            List<ItemInfo> lista = new List<ItemInfo>();

            switch (repository)
            {
                // Available gives open items only, Unified gives open ones first and then closed
                // ones, and Historic gives closed only. Any other value returns an empty list.
                case RepositoryType.Available:
                    lista.AddRange(opened());
                    break;
                case RepositoryType.Unified:
                    lista.AddRange(opened());
                    lista.AddRange(closed());
                    break;
                case RepositoryType.Historic:
                    lista.AddRange(closed());
                    break;
            }

            return lista;
        }

        /// <summary>
        /// Lista los casos abiertos vinculados a un articulo.
        /// </summary>
        /// <param name="articleId">Id del articulo</param>
        /// <param name="relationTypeId">Tipo de relacion</param>
        /// <returns>Lista de casos</returns>
        [ExceptionCallHandler(PolicyType.ServiceContract)]
        public List<ItemOpened> ListbyArticleRules(int articleId, int relationTypeId)
        {
            return this.moduleOpened.ListbyArticleRules(articleId, relationTypeId);
        }

        /// <summary>
        /// Lista los casos abiertos de un servicio.
        /// </summary>
        /// <param name="serviceId">Id del servicio</param>
        /// <returns>Lista de casos</returns>
        [ExceptionCallHandler(PolicyType.ServiceContract)]
        public List<ItemOpened> ListbyServiceRules(int serviceId)
        {
            return this.moduleOpened.ListbyServiceRules(serviceId);
        }

        /// <summary>
        /// Busca por asunto los casos abiertos que no son padres del caso con la relacion dada.
        /// </summary>
        /// <param name="filter">Asunto para la busqueda</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="itemId">Id del caso hijo</param>
        /// <param name="relationId">Id de la relacion</param>
        /// <param name="targetType">Tipo de caso</param>
        /// <returns>Lista de casos</returns>
        [ExceptionCallHandler(PolicyType.ServiceContract)]
        public List<ItemInfo> SearchnoParent(string filter, int projectId, int itemId, int relationId, RenlazaType targetType)
        {
            return this.moduleOpened.SearchnoParent(filter, projectId, itemId, relationId, targetType).Select(x => (ItemInfo)x).ToList();
        }

        /// <summary>
        /// Lista los casos de un proyecto que son hijos de una relacion entre el tipo de origen y el de destino.
        /// </summary>
        /// <param name="sourceType">Tipo de origen</param>
        /// <param name="targetType">Tipo de destino</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Lista de casos</returns>
        [ExceptionCallHandler(PolicyType.ServiceContract)]
        public List<ItemInfo> ListbyTypes(RenlazaType sourceType, RenlazaType targetType, int projectId)
        {
            return this.moduleOpenedInfo.ListbyTypes(sourceType, targetType, projectId).Select(x => (ItemInfo)x).ToList();
        }

        #endregion

        #region Reapertura y cierre

        /// <summary>
        /// Reabre un caso cerrado: lo vuelve a crear como caso abierto (con un nuevo id) en el estado inicial
        /// de su modelo y le devuelve sus tiempos, campos, historia, archivos, CIs y eventos.
        /// </summary>
        /// <param name="id">Id del caso cerrado</param>
        /// <returns>Id del caso reabierto o null si el caso no esta cerrado</returns>
        [ExceptionCallHandler(PolicyType.Business)]
        public int? ReOpen(int id)
        {
            int? result = null;
            DateTime now = DateTime.Now;

            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    ItemDWLastInfo closed = this.moduleDWLast.GetObject(id);

                    // Proceeds only if the id is in the closed snapshot and is not already open.
                    // Otherwise nothing changes, the empty transaction is still committed and null
                    // is returned.
                    if (closed != null && this.moduleOpened.GetObject(id) == null)
                    {
                        ItemOpened item = new ItemOpened(closed);
                        // The last closed state is kept in PreviousStateId; StateId and ClosedDate
                        // are cleared before SetDefaults runs.
                        item.PreviousStateId = closed.StateId;
                        item.StateId = null;
                        item.ClosedDate = null;
                        item.ModifiedDate = now;
                        item.ModifierId = Generic.GetCurrentUser();
                        // A missing revision becomes 1; otherwise it grows by one, e.g. 3 becomes
                        // 4.
                        item.Rev = closed.Rev == null ? 1 : closed.Rev + 1;
                        this.SetDefaults(item);
                        // Must be added before the moves below, because they need item.Id of the
                        // new open row.
                        this.moduleOpened.Add(item);

                        // Each move goes from the closed id to the id of the new open row.
                        this.moduleTimes.ReOpen(item.Id, id, item.Type);
                        this.moduleFields.ReOpen(item.Id, id, item.Type);
                        this.moduleHistory.ReOpen(item.Id, id, item.Type);
                        this.moduleFiles.ReOpen(item.Id, id, item.Type);
                        this.ReOpenRelatedCIs(item.Id, id);
                        this.ReOpenRelatedEvents(item.Id, id);

                        // Read after every move, so both snapshots below include the moved data.
                        ItemInfo data = this.moduleOpened.GetCompleteObject(item.Id);
                        // Delete then add replaces the single last snapshot, while moduleDW gets
                        // one more history row.
                        this.moduleDWLast.Delete(id);
                        this.moduleDWLast.Add(new ItemDWLastInfo(data));
                        this.moduleDW.Add(new ItemDWInfo(data));

                        result = item.Id;
                    }

                    // Commits also when nothing was reopened.
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Si el caso quedo en un estado final, contabiliza su costo y lo pasa al repositorio de cerrados
        /// con sus tiempos, campos, historia, CIs y eventos.
        /// </summary>
        /// <param name="item">Caso actualizado</param>
        /// <param name="now">Fecha del cierre</param>
        private void VerifyClosed(ItemInfo item, DateTime now)
        {
            // Does nothing unless the item is closed.
            if (item != null && item.isClosed)
            {
                using (var dbContextTransaction = this.context.Database.BeginTransaction())
                {
                    try
                    {
                        // Cost is booked first, while the item is still in the open repository.
                        this.moduleCost.AddAcounting(item, now);
                        this.moduleTimes.Close(item.Id, item.Type);
                        this.moduleFields.Close(item.Id, item.Type);
                        this.moduleHistory.Close(item.Id, item.Type);

                        // Each CI relation is copied to the closed table before its open row is
                        // deleted.
                        foreach (CIItemOpenedInfo ci in this.moduleCIOpened.ListbyParent(item.Id))
                        {
                            this.moduleCIClosed.Add(new CIItemClosedInfo(ci));
                            this.moduleCIOpened.Delete(ci);
                        }

                        // Event relations are listed with the case as child and moved the same
                        // way.
                        foreach (EventItemOpenedInfo e in this.moduleEventOpened.ListbyChild(item.Id))
                        {
                            this.moduleEventClosed.Add(new EventItemClosedInfo(e));
                            this.moduleEventOpened.Delete(e);
                        }

                        // The open item is removed last, after everything that refers to it has
                        // been moved.
                        this.moduleOpened.Delete(item.Id);
                        dbContextTransaction.Commit();
                    }
                    catch (Exception)
                    {
                        dbContextTransaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Cuando el caso queda cerrado, pasa sus tareas abiertas al estado final de su modelo.
        /// </summary>
        /// <param name="item">Caso actualizado</param>
        private void CloseTasks(ItemInfo item)
        {
            // Task items are skipped, so closing a task never closes other tasks.
            if (item != null && item.isClosed && item.Type != RenlazaType.Task)
            {
                RelationTypeInfo type = this.moduleRelation.GetBuiltin(item.Type, RenlazaType.Task);

                if (type != null)
                {
                    foreach (ItemOpened task in this.ListbyParentRules(item.Id, type.Id))
                    {
                        // Takes the first final state of the task's model. A task with no model or
                        // no final state is left as it is.
                        StatusInfo final = task.ModelId == null ? null : this.moduleStatus.ListbyModel(RenlazaType.Task, task.ModelId.Value).Find(x => x.IsFinal);

                        // Tasks already in the final state are not updated again.
                        if (final != null && task.StateId != final.Id)
                        {
                            // The task change is stamped with the parent's modifier and date.
                            this.Update(new ItemOpened(task) { StateId = final.Id, ModifierId = item.ModifierId, ModifiedDate = item.ModifiedDate });
                        }
                    }
                }
            }
        }

        #endregion

        #region Contabilizacion

        /// <summary>
        /// Agrega un registro de tiempo por trabajo a un caso.
        /// </summary>
        /// <param name="itemId">Id del caso</param>
        /// <param name="userId">Id del agente que realiza la actividad</param>
        /// <param name="effort">Tiempo consumido para este registro</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void AddAccounting(int itemId, int userId, double effort)
        {
            // UserId is given here, so the overload below only fills the date if it is missing.
            this.AddAccounting(new ItemAccountingInfo { ItemId = itemId, UserId = userId, Effort = effort, Date = DateTime.Now });
        }

        /// <summary>
        /// Agrega un registro contable a un caso y recalcula el esfuerzo, el costo y el precio del caso
        /// con el total de sus registros.
        /// </summary>
        /// <param name="accounting">Registro contable</param>
        /// <returns>Caso con los valores recalculados</returns>
        [ExceptionCallHandler(PolicyType.Business)]
        public ItemInfo AddAccounting(ItemAccountingInfo accounting)
        {
            ItemOpened item = null;

            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    // Only a missing date or user is filled; given values are kept.
                    accounting.Date = accounting.Date ?? DateTime.Now;
                    accounting.UserId = accounting.UserId ?? Generic.GetCurrentUser();
                    // The record is stored before the sum below, so the totals include it.
                    this.moduleAccounting.Add(accounting);

                    // ItemId must be set, because .Value on a null ItemId throws.
                    item = this.moduleOpened.GetObject(accounting.ItemId.Value);

                    // If the case is not open, the record is kept but nothing is recalculated and
                    // null is returned.
                    if (item != null)
                    {
                        this.CalcuteCost(item);
                        this.moduleOpened.Update(item);
                        // Keeps the last snapshot in step with the recalculated open row.
                        this.moduleDWLast.Update(new ItemDWLastInfo(item));
                    }

                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }

            return item;
        }

        /// <summary>
        /// Calcula el esfuerzo, el costo y el precio del caso con su modelo de costos y el total de sus registros contables.
        /// </summary>
        /// <param name="item">Caso</param>
        private void CalcuteCost(ItemInfo item)
        {
            // Sums every accounting record of the case, not just the newest one.
            this.moduleCost.Calculate(item, this.moduleAccounting.SumAll(item.Id));
        }

        #endregion

        #region Historia

        /// <summary>
        /// Campos que no se notifican al usuario como cambios del caso.
        /// </summary>
        /// <returns>Nombres de los campos</returns>
        private List<string> GetChangeExclutions()
        {
            return new List<string>
            {
                "ModifiedDate", "ModifierId", "ModifierName", "Rev", "PreviousStateId",
                "BackgroundColor", "ForegroundColor", "BackgroundColorRgb", "ForegroundColorRgb",
                "Fields", "Additionals", "Times", "Survey", "Customer", "Company", "Ci", "Changes"
            };
        }

        /// <summary>
        /// Campos que no se guardan en la historia del caso: los de <see cref="GetChangeExclutions"/>,
        /// los identificadores y los campos adicionales internos.
        /// </summary>
        /// <returns>Nombres de los campos</returns>
        private List<string> GetExclutions()
        {
            List<string> exclutions = this.GetChangeExclutions();
            // Every property ending in "Id" or starting with "Add" is excluded as well, so names
            // may repeat in the list.
            exclutions.AddRange(Generic.GetProperties(typeof(ItemInfo)).FindAll(x => x.EndsWith("Id")));
            exclutions.AddRange(Generic.GetProperties(typeof(ItemInfo)).FindAll(x => x.StartsWith("Add")));
            return exclutions;
        }

        #endregion

        #region Reglas

        /// <summary>
        /// Evalua las reglas de los casos abiertos dados.
        /// </summary>
        /// <param name="ids">Ids de los casos</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void EvaluateRules(List<int> ids)
        {
            // A null list throws and an empty list does nothing.
            foreach (int id in ids)
            {
                this.EvaluateRules(id);
            }
        }

        /// <summary>
        /// Evalua las reglas de un caso abierto.
        /// </summary>
        /// <param name="id">Id del caso</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void EvaluateRules(int id)
        {
            ItemOpened item = this.moduleOpened.GetCompleteObject(id);

            // Ids with no open case are skipped.
            if (item != null)
            {
                this.EvaluateRules(item);
            }
        }

        /// <summary>
        /// Evalua sobre el caso las reglas de su modelo.
        /// </summary>
        /// <param name="item">Caso completo</param>
        private void EvaluateRules(ItemInfo item)
        {
            this.moduleRule.Evaluate(new ItemOpened(item), item.ModelId.ToString(), item.ProjectId);
        }

        #endregion
    }
}
