/*
 * Declares the contract for status data scoped by a RenlazaType plus either a project id or a
 * model id. It covers three record kinds: statuses, transitions between them, and reasons tied to
 * states or transitions. Each kind has its own add, update and delete members. Many queries come
 * as a project-scoped and model-scoped pair with the same shape. Import and bulk-delete members
 * work on a whole model or project at once.
 */
using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    public interface IStatus
    {
        /// <summary>
        /// Status lookups by single id take only the integer key, without the type or project scope
        /// the list queries require.
        /// </summary>
        StatusInfo GetObject(int id);

        void Update(StatusInfo item);
        void Add(StatusInfo item);
        void Delete(int statusId);

        void AddReason(StatusReasonInfo item);
        void UpdateReason(StatusReasonInfo item);
        void DeleteReason(int reasonId);

        /// <summary>
        /// Reasons can be listed by transition, by initial state or by state, so a reason is
        /// reachable from either side of a transition.
        /// </summary>
        List<StatusReasonInfo> ListReasonbyTransition(int transitionId);
        List<StatusReasonInfo> ListInitialReasons(int stateId);
        List<StatusReasonInfo> ListReasonbyState(int stateId);
        /// <summary>
        /// Second ListReasonbyState overload: takes an initial state id alongside the state id. A
        /// further overload with the same name is keyed by RenlazaType and model id instead.
        /// </summary>
        List<StatusReasonInfo> ListReasonbyState(int initialState, int state);

        List<StatusInfo> ListbyProject(RenlazaType type, int projectId);
        List<StatusInfo> ListbyModel(RenlazaType type, int modelId);
        /// <summary>
        /// Name-based lookup needs the type, the owning model or project, and the name string; the
        /// project form follows it.
        /// </summary>
        StatusInfo GetbyModelName(RenlazaType type, int modelId, string name);

        StatusInfo GetbyProjectName(RenlazaType type, int projectId, string name);

        List<StatusReasonInfo> ListReasonbyModel(RenlazaType type, int modelId);
        List<StatusReasonInfo> ListReasonbyProject(RenlazaType type, int projectId);

        List<StatusInfo> ListInitialbyProject(RenlazaType type, int projectId);
        List<StatusInfo> ListInitialbyModel(RenlazaType type, int modelId);

        /// <summary>
        /// The sequence queries take the starting status id first, then the type and the project or
        /// model that scopes the result.
        /// </summary>
        List<StatusInfo> ListSequencebyProject(int statusId, RenlazaType type, int projectId);
        List<StatusInfo> ListSequencebyModel(int statusId, RenlazaType type, int modelId);
        /// <summary>
        /// ListPath takes both a start and an end status plus a RenlazaType and a category id.
        /// ListPath2 further down takes only the start status with the same type and category.
        /// </summary>
        List<StatusInfo> ListPath(int startStatusId, int endStatusId, RenlazaType type, int categoryId);

        void AddTransition(StatusTransitionInfo item);
        void UpdateTransition(StatusTransitionInfo item);
        void DeleteTransition(int transitionId);

        StatusTransitionInfo GetTransitionObject(int id);

        List<StatusTransitionInfo> ListTransitionsbyProject(RenlazaType type, int projectId);
        List<StatusTransitionInfo> ListTransitionsbyModel(RenlazaType type, int modelId);

        /// <summary>
        /// The Export variants have exactly the parameters of ListTransitionsbyModel and
        /// ListTransitionsbyProject but are separate members.
        /// </summary>
        List<StatusTransitionInfo> ListTransitionsbyModelExport(Entities.RenlazaType type, int modelId);
        List<StatusTransitionInfo> ListTransitionsbyProjectExport(Entities.RenlazaType type, int projectId);
        StatusTransitionInfo GetInitialTransition(int statusId);
        /// <summary>
        /// These Add, AddTransition and AddReason overloads take a caller-supplied DateTime
        /// alongside the item. This lets the caller pass the time value explicitly.
        /// </summary>
        void Add(StatusInfo item, System.DateTime now);
        void AddTransition(StatusTransitionInfo item, System.DateTime now);
        void AddReason(StatusReasonInfo item, System.DateTime now);
        List<StatusInfo> ListNoFinalbyProject(Entities.RenlazaType type, int projectId);
        List<StatusInfo> ListNoFinalbyModel(Entities.RenlazaType type, int modelId);

        List<StatusInfo> ListPath2(int startStatusId, RenlazaType type, int categoryId);

        /// <summary>
        /// ImportModel takes a whole ModelInfo and ImportProject a ProjectInfo. The matching
        /// DeletebyModel and DeletebyProject take only the id.
        /// </summary>
        void ImportModel(ModelInfo item);
        List<StatusReasonInfo> ListReasonbyState(RenlazaType type, int modelId);
        void DeletebyModel(int modelId);
        void DeletebyProject(int projectId);
        /// <summary>
        /// Takes a free-text filter, a searchType string, and both a projectId and a modelId
        /// together with the type.
        /// </summary>
        List<SearchValue> ListSearchValues(string filter, int projectId, int modelId, RenlazaType type, string searchType);
        void ImportProject(ProjectInfo item);
    }
}
