namespace Renlaza.ASMS.Business.Rules
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Estados de los flujos de trabajo (de un modelo o de un proyecto), sus transiciones y los motivos de cada
    /// transición. Un estado es inicial si ninguna transición llega a él desde otro estado, y final si ninguna sale
    /// de él hacia otro estado.
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Interfaces.IStatus" />
    /// <seealso cref="Renlaza.ASMS.Interfaces.ISearchable" />
    public class Status : IStatus, ISearchable
    {
        #region Attributes

        private readonly BaseContext context;
        private readonly Lazy<StatusDAO> lazyModuleStatus;
        private readonly Lazy<StatusTransitionDAO> lazyModuleTransition;
        private readonly Lazy<StatusReasonDAO> lazyModuleReason;
        private readonly Lazy<FieldStatusDAO> lazyModuleFieldStatus;
        private readonly Lazy<InterfaceStatusDAO> lazyModuleInterfaceStatus;
        private readonly Lazy<TimeStatusDAO> lazyModuleTimeStatus;
        private readonly Lazy<TaskStatusDAO> lazyModuleTaskStatus;
        private readonly Lazy<ModelDAO> lazyModuleModel;

        private StatusDAO moduleStatus
        {
            get { return lazyModuleStatus.Value; }
        }

        private StatusTransitionDAO moduleTransition
        {
            get { return lazyModuleTransition.Value; }
        }

        private StatusReasonDAO moduleReason
        {
            get { return lazyModuleReason.Value; }
        }

        private FieldStatusDAO moduleFieldStatus
        {
            get { return lazyModuleFieldStatus.Value; }
        }

        private InterfaceStatusDAO moduleInterfaceStatus
        {
            get { return lazyModuleInterfaceStatus.Value; }
        }

        private TimeStatusDAO moduleTimeStatus
        {
            get { return lazyModuleTimeStatus.Value; }
        }

        private TaskStatusDAO moduleTaskStatus
        {
            get { return lazyModuleTaskStatus.Value; }
        }

        private ModelDAO moduleModel
        {
            get { return lazyModuleModel.Value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Status"/> class.
        /// </summary>
        public Status(
            BaseContext _context,
            Lazy<StatusDAO> _lazyModuleStatus,
            Lazy<StatusTransitionDAO> _lazyModuleTransition,
            Lazy<StatusReasonDAO> _lazyModuleReason,
            Lazy<FieldStatusDAO> _lazyModuleFieldStatus,
            Lazy<InterfaceStatusDAO> _lazyModuleInterfaceStatus,
            Lazy<TimeStatusDAO> _lazyModuleTimeStatus,
            Lazy<TaskStatusDAO> _lazyModuleTaskStatus,
            Lazy<ModelDAO> _lazyModuleModel)
        {
            context = _context;
            lazyModuleStatus = _lazyModuleStatus;
            lazyModuleTransition = _lazyModuleTransition;
            lazyModuleReason = _lazyModuleReason;
            lazyModuleFieldStatus = _lazyModuleFieldStatus;
            lazyModuleInterfaceStatus = _lazyModuleInterfaceStatus;
            lazyModuleTimeStatus = _lazyModuleTimeStatus;
            lazyModuleTaskStatus = _lazyModuleTaskStatus;
            lazyModuleModel = _lazyModuleModel;
        }

        #endregion

        #region States

        /// <summary>
        /// Obtiene un estado.
        /// </summary>
        /// <param name="id">Identificador del estado</param>
        /// <returns></returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public StatusInfo GetObject(int id)
        {
            return moduleStatus.GetObject(id);
        }

        /// <summary>
        /// Modifica un estado (sus marcas de inicial y final las calcula el flujo).
        /// </summary>
        /// <param name="item">Estado</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Update(StatusInfo item)
        {
            moduleStatus.Update(item);
        }

        /// <summary>
        /// Agrega un estado al flujo de su modelo o proyecto.
        /// </summary>
        /// <param name="item">Estado</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Add(StatusInfo item)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    Add(item, DateTime.Now);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Agrega un estado dentro de la transacción en curso: crea la configuración del estado para los campos,
        /// interfaces, tiempos y tareas del flujo, y recalcula los estados iniciales y finales.
        /// </summary>
        /// <param name="item">Estado</param>
        /// <param name="now">Fecha de la operación</param>
        public void Add(StatusInfo item, DateTime now)
        {
            moduleStatus.Add(item);
            moduleFieldStatus.AddbyStatus(item.Id, item.Type, item.ProjectId, item.ModelId);
            moduleInterfaceStatus.AddbyStatus(item.Id, item.Type, item.ProjectId, item.ModelId);
            if (item.ModelId.HasValue)
            {
                moduleTimeStatus.AddbyStatus(item.Id, item.ModelId);
                moduleTaskStatus.AddbyStatus(item.Id, item.ModelId);
            }
            moduleStatus.CalculteGraph(item.Type, item.ProjectId, item.ModelId);
        }

        /// <summary>
        /// Elimina un estado con sus transiciones, sus motivos y su configuración.
        /// </summary>
        /// <param name="statusId">Identificador del estado</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Delete(int statusId)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    var item = moduleStatus.GetObject(statusId);
                    DeleteInternal(statusId);
                    moduleStatus.CalculteGraph(item.Type, item.ProjectId, item.ModelId);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Elimina un estado sin recalcular el flujo.
        /// </summary>
        /// <param name="statusId">Identificador del estado</param>
        private void DeleteInternal(int statusId)
        {
            moduleReason.DeletebyState(statusId);
            moduleTransition.DeletebyState(statusId);
            moduleFieldStatus.DeletebyStatus(statusId);
            moduleInterfaceStatus.DeletebyStatus(statusId);
            moduleTimeStatus.DeletebyStatus(statusId);
            moduleTaskStatus.DeletebyStatus(statusId);
            moduleStatus.Delete(statusId);
        }

        /// <summary>
        /// Elimina los estados de un modelo.
        /// </summary>
        /// <param name="modelId">Identificador del modelo</param>
        public void DeletebyModel(int modelId)
        {
            foreach (var id in moduleStatus.ListSearchIds(x => x.ModelId == modelId))
            {
                DeleteInternal(id);
            }
        }

        /// <summary>
        /// Elimina los estados de un proyecto.
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        public void DeletebyProject(int projectId)
        {
            foreach (var id in moduleStatus.ListSearchIds(x => x.ProjectId == projectId))
            {
                DeleteInternal(id);
            }
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusInfo> ListbyProject(RenlazaType type, int projectId)
        {
            return moduleStatus.List(type, projectId, null);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusInfo> ListbyModel(RenlazaType type, int modelId)
        {
            return moduleStatus.List(type, null, modelId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public StatusInfo GetbyModelName(RenlazaType type, int modelId, string name)
        {
            return moduleStatus.GetbyName(type, null, modelId, name);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public StatusInfo GetbyProjectName(RenlazaType type, int projectId, string name)
        {
            return moduleStatus.GetbyName(type, projectId, null, name);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusInfo> ListInitialbyProject(RenlazaType type, int projectId)
        {
            return moduleStatus.ListInitial(type, projectId, null);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusInfo> ListInitialbyModel(RenlazaType type, int modelId)
        {
            return moduleStatus.ListInitial(type, null, modelId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusInfo> ListNoFinalbyProject(RenlazaType type, int projectId)
        {
            return moduleStatus.ListNoFinal(type, projectId, null);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusInfo> ListNoFinalbyModel(RenlazaType type, int modelId)
        {
            return moduleStatus.ListNoFinal(type, null, modelId);
        }

        /// <summary>
        /// Lista los estados a los que se puede pasar desde un estado de un proyecto.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusInfo> ListSequencebyProject(int statusId, RenlazaType type, int projectId)
        {
            return moduleStatus.ListSequence(statusId, type, projectId, null);
        }

        /// <summary>
        /// Lista los estados a los que se puede pasar desde un estado de un modelo.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusInfo> ListSequencebyModel(int statusId, RenlazaType type, int modelId)
        {
            return moduleStatus.ListSequence(statusId, type, null, modelId);
        }

        /// <summary>
        /// Camino más corto entre dos estados del modelo de una categoría: los estados por los que hay que pasar,
        /// sin el de partida y con el de llegada; vacío si no hay camino.
        /// </summary>
        /// <param name="startStatusId">Estado de partida</param>
        /// <param name="endStatusId">Estado de llegada</param>
        /// <param name="type">Tipo de item</param>
        /// <param name="categoryId">Categoría cuyo modelo se recorre</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusInfo> ListPath(int startStatusId, int endStatusId, RenlazaType type, int categoryId)
        {
            return ListPath(startStatusId, x => x.Id == endStatusId, type, categoryId);
        }

        /// <summary>
        /// Camino más corto desde un estado hasta un estado final del modelo de una categoría (sin el de partida);
        /// vacío si no hay camino.
        /// </summary>
        /// <param name="startStatusId">Estado de partida</param>
        /// <param name="type">Tipo de item</param>
        /// <param name="categoryId">Categoría cuyo modelo se recorre</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusInfo> ListPath2(int startStatusId, RenlazaType type, int categoryId)
        {
            return ListPath(startStatusId, x => x.IsFinal, type, categoryId);
        }

        /// <summary>
        /// Búsqueda en anchura sobre las transiciones del modelo de la categoría.
        /// </summary>
        private List<StatusInfo> ListPath(int startStatusId, Func<StatusInfo, bool> isEnd, RenlazaType type, int categoryId)
        {
            var result = new List<StatusInfo>();
            var model = moduleModel.GetDefault(categoryId, type);
            if (model == null)
            {
                return result;
            }

            var states = moduleStatus.List(type, null, model.Id).ToDictionary(x => x.Id);
            var transitions = moduleTransition.List(type, null, model.Id, false);
            var previous = new Dictionary<int, int> { { startStatusId, startStatusId } };
            var pending = new Queue<int>();
            pending.Enqueue(startStatusId);

            while (pending.Count > 0)
            {
                int current = pending.Dequeue();
                if (current != startStatusId && states.ContainsKey(current) && isEnd(states[current]))
                {
                    for (int step = current; step != startStatusId; step = previous[step])
                    {
                        result.Insert(0, states[step]);
                    }
                    break;
                }

                foreach (var next in transitions.Where(x => x.CodIni == current).Select(x => x.CodFin.Value))
                {
                    if (!previous.ContainsKey(next))
                    {
                        previous.Add(next, current);
                        pending.Enqueue(next);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Lista los estados de un flujo que coinciden con el texto (valores de búsqueda de estado).
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<SearchValue> ListSearchValues(string filter, int projectId, int modelId, RenlazaType type, string searchType)
        {
            var states = Generic.TypebyProject(type) ? ListbyProject(type, projectId) : ListbyModel(type, modelId);
            if (!string.IsNullOrWhiteSpace(filter))
            {
                states = states.Where(x => x.Name != null && x.Name.ToUpper().Contains(filter.Trim().ToUpper())).ToList();
            }

            return states.Select(x => new SearchValue { Id = x.Id.ToString(), Name = x.Name }).ToList();
        }

        #endregion

        #region Transitions

        /// <summary>
        /// Agrega una transición entre estados.
        /// </summary>
        /// <param name="item">Transición</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void AddTransition(StatusTransitionInfo item)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    AddTransition(item, DateTime.Now);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Agrega una transición dentro de la transacción en curso y recalcula los estados iniciales y finales.
        /// </summary>
        /// <param name="item">Transición</param>
        /// <param name="now">Fecha de la operación</param>
        public void AddTransition(StatusTransitionInfo item, DateTime now)
        {
            moduleTransition.Add(item);
            moduleStatus.CalculteGraph(item.Type.Value, item.ProjectId, item.ModelId);
        }

        /// <summary>
        /// Modifica una transición y recalcula los estados iniciales y finales.
        /// </summary>
        /// <param name="item">Transición</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void UpdateTransition(StatusTransitionInfo item)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    moduleTransition.Update(item);
                    moduleStatus.CalculteGraph(item.Type.Value, item.ProjectId, item.ModelId);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Elimina una transición con sus motivos y recalcula los estados iniciales y finales.
        /// </summary>
        /// <param name="transitionId">Identificador de la transición</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeleteTransition(int transitionId)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    var item = moduleTransition.GetObject(transitionId);
                    moduleReason.DeletebyTransition(transitionId);
                    moduleTransition.Delete(item);
                    moduleStatus.CalculteGraph(item.Type.Value, item.ProjectId, item.ModelId);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public StatusTransitionInfo GetTransitionObject(int id)
        {
            return moduleTransition.GetObject(id);
        }

        /// <summary>
        /// Obtiene la transición de entrada a un estado inicial.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public StatusTransitionInfo GetInitialTransition(int statusId)
        {
            return moduleTransition.GetInitial(statusId);
        }

        /// <summary>
        /// Lista las transiciones entre estados de un proyecto.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusTransitionInfo> ListTransitionsbyProject(RenlazaType type, int projectId)
        {
            return moduleTransition.List(type, projectId, null, false);
        }

        /// <summary>
        /// Lista las transiciones entre estados de un modelo.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusTransitionInfo> ListTransitionsbyModel(RenlazaType type, int modelId)
        {
            return moduleTransition.List(type, null, modelId, false);
        }

        /// <summary>
        /// Lista todas las transiciones de un modelo, también las de entrada, para exportarlo.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusTransitionInfo> ListTransitionsbyModelExport(RenlazaType type, int modelId)
        {
            return moduleTransition.List(type, null, modelId, true);
        }

        /// <summary>
        /// Lista todas las transiciones de un proyecto, también las de entrada, para exportarlo.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusTransitionInfo> ListTransitionsbyProjectExport(RenlazaType type, int projectId)
        {
            return moduleTransition.List(type, projectId, null, true);
        }

        #endregion

        #region Reasons

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void AddReason(StatusReasonInfo item)
        {
            AddReason(item, DateTime.Now);
        }

        /// <summary>
        /// Agrega un motivo a una transición.
        /// </summary>
        /// <param name="item">Motivo</param>
        /// <param name="now">Fecha de la operación</param>
        public void AddReason(StatusReasonInfo item, DateTime now)
        {
            moduleReason.Add(item);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void UpdateReason(StatusReasonInfo item)
        {
            moduleReason.Update(item);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeleteReason(int reasonId)
        {
            moduleReason.Delete(reasonId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusReasonInfo> ListReasonbyTransition(int transitionId)
        {
            return moduleReason.ListbyTransition(transitionId);
        }

        /// <summary>
        /// Lista los motivos de entrada a un estado inicial.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusReasonInfo> ListInitialReasons(int stateId)
        {
            return moduleReason.ListInitial(stateId);
        }

        /// <summary>
        /// Lista los motivos para llegar a un estado.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusReasonInfo> ListReasonbyState(int stateId)
        {
            return moduleReason.ListbyState(stateId);
        }

        /// <summary>
        /// Lista los motivos para pasar de un estado a otro.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusReasonInfo> ListReasonbyState(int initialState, int state)
        {
            return moduleReason.ListbyState(initialState, state);
        }

        /// <summary>
        /// Lista los motivos de las transiciones de un modelo.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusReasonInfo> ListReasonbyState(RenlazaType type, int modelId)
        {
            return moduleReason.ListbyModel(type, modelId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusReasonInfo> ListReasonbyModel(RenlazaType type, int modelId)
        {
            return moduleReason.ListbyModel(type, modelId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<StatusReasonInfo> ListReasonbyProject(RenlazaType type, int projectId)
        {
            return moduleReason.ListbyProject(type, projectId);
        }

        #endregion

        #region Import

        /// <summary>
        /// Agrega al modelo importado sus estados, transiciones y motivos, y cambia en el resto del modelo los
        /// identificadores viejos de estados y motivos por los nuevos.
        /// </summary>
        /// <param name="item">Modelo importado (ya agregado)</param>
        public void ImportModel(ModelInfo item)
        {
            var states = new Dictionary<int, int>();
            var reasons = new Dictionary<int, int>();
            Import(item.States, item.Transitions, item.Reasons, item.Type, null, item.Id, states, reasons);

            foreach (var found in item.FieldStatus)
            {
                found.StatusId = Map(states, found.StatusId);
            }
            foreach (var found in item.InterfaceStatus)
            {
                found.StatusId = Map(states, found.StatusId);
            }
            foreach (var found in item.TimeStatus)
            {
                found.StatusId = Map(states, found.StatusId).Value;
            }
            foreach (var found in item.Times)
            {
                found.StartStatusId = Map(states, found.StartStatusId).Value;
                found.EndStatusId = Map(states, found.EndStatusId).Value;
            }
            foreach (var found in item.TaskStatus)
            {
                found.StatusId = Map(states, found.StatusId).Value;
            }
            MapApprovals(item.Approvals, states, reasons);
        }

        /// <summary>
        /// Agrega al proyecto importado los estados, transiciones y motivos de cada uno de sus flujos, y cambia en
        /// el resto del proyecto los identificadores viejos de estados y motivos por los nuevos.
        /// </summary>
        /// <param name="item">Proyecto importado (ya agregado)</param>
        public void ImportProject(ProjectInfo item)
        {
            var states = new Dictionary<int, int>();
            var reasons = new Dictionary<int, int>();
            var flows = item.States.Select(x => x.Type).Distinct()
                .Select(type => new
                {
                    Type = type,
                    States = item.States.Where(x => x.Type == type).ToList(),
                    Transitions = item.Transitions.Where(x => x.Type == type).ToList()
                })
                .Select(flow => new
                {
                    flow.Type,
                    flow.States,
                    flow.Transitions,
                    Reasons = item.Reasons.Where(x => flow.Transitions.Exists(y => y.Id == x.TransitionId)).ToList()
                })
                .ToList();

            foreach (var flow in flows)
            {
                Import(flow.States, flow.Transitions, flow.Reasons, flow.Type, item.Id, null, states, reasons);
            }

            foreach (var found in item.FieldStatus)
            {
                found.StatusId = Map(states, found.StatusId);
            }
            MapApprovals(item.Approvals, states, reasons);
        }

        /// <summary>
        /// Agrega los estados, transiciones y motivos de un flujo y anota la relación entre los identificadores
        /// viejos y nuevos de estados y motivos.
        /// </summary>
        private void Import(List<StatusInfo> states, List<StatusTransitionInfo> transitions, List<StatusReasonInfo> reasons,
            RenlazaType type, int? projectId, int? modelId, Dictionary<int, int> stateIds, Dictionary<int, int> reasonIds)
        {
            var now = DateTime.Now;
            foreach (var state in states)
            {
                int oldId = state.Id;
                state.Id = 0;
                state.Type = type;
                state.ProjectId = projectId;
                state.ModelId = modelId;
                Add(state, now);
                stateIds[oldId] = state.Id;
            }

            var transitionIds = new Dictionary<int, int>();
            foreach (var transition in transitions)
            {
                int oldId = transition.Id;
                transition.Id = 0;
                transition.Type = type;
                transition.ProjectId = projectId;
                transition.ModelId = modelId;
                transition.CodIni = Map(stateIds, transition.CodIni);
                transition.CodFin = Map(stateIds, transition.CodFin);
                AddTransition(transition, now);
                transitionIds[oldId] = transition.Id;
            }

            foreach (var reason in reasons)
            {
                int? oldId = reason.Id;
                reason.Id = null;
                reason.TransitionId = Map(transitionIds, reason.TransitionId);
                AddReason(reason, now);
                if (oldId.HasValue)
                {
                    reasonIds[oldId.Value] = reason.Id.Value;
                }
            }
        }

        /// <summary>
        /// Cambia en las aprobaciones importadas los estados y motivos viejos por los nuevos.
        /// </summary>
        private static void MapApprovals(List<ApprovalInfo> approvals, Dictionary<int, int> states, Dictionary<int, int> reasons)
        {
            foreach (var found in approvals)
            {
                found.StatusId = Map(states, found.StatusId).Value;
                found.MoreInfoStatusId = Map(states, found.MoreInfoStatusId);
                found.RefusedStatusId = Map(states, found.RefusedStatusId);
                found.ApprovedStatusId = Map(states, found.ApprovedStatusId);
                found.MoreInfoReasonId = Map(reasons, found.MoreInfoReasonId);
                found.RefusedReasonId = Map(reasons, found.RefusedReasonId);
                found.ApprovedReasonId = Map(reasons, found.ApprovedReasonId);
            }
        }

        /// <summary>
        /// Identificador nuevo de un identificador viejo (el mismo si no se importó).
        /// </summary>
        private static int? Map(Dictionary<int, int> ids, int? oldId)
        {
            return oldId.HasValue && ids.ContainsKey(oldId.Value) ? ids[oldId.Value] : oldId;
        }

        #endregion
    }
}
