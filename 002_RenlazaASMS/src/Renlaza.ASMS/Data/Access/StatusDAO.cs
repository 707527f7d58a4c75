/*
 * Reads and updates workflow statuses, each scoped by entity type, project and model, through the
 * shared context inherited from BaseDAO. The typed helpers build predicates and pass them to the
 * filter-based List. ListSequence instead filters statuses through a subquery on transitions.
 * CalculteGraph derives IsInitial and IsFinal from the scope's transitions, while Update writes
 * every column except Final and Initial.
 */
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic;

namespace Renlaza.ASMS.Data.Access
{
    public class StatusDAO : BaseDAO<StatusInfo, Context.BaseContext>
    {


        public StatusDAO(Context.BaseContext context) : base(context)
        {

        }

        /// <summary>
        /// Recalcula las columnas inicial y final de los estados
        /// </summary>
        [ExceptionCallHandler()]
        public void CalculteGraph(RenlazaType type, int? projectId, int? modelId)
        {
            // Statuses and transitions are loaded for the same type, project and model, so the
            // flags below are computed only against transitions of that scope.
            var statusList = context.Status.Where(x => x.ModelId == modelId && x.ProjectId == projectId && x.Type == type).ToList();
            var transitionsList = context.Transitions.Where(x => x.ModelId == modelId && x.ProjectId == projectId && x.Type == type).ToList();

            foreach (var statItem in statusList)
            {
                // A status is initial when no transition with a start ends at it, and final when
                // no transition with an end leaves it. For A→B and B→C, A is initial, C is final
                // and B is neither. A status with no transitions becomes both.
                statItem.IsInitial = !transitionsList.Exists(x => x.CodFin == statItem.Id && x.CodIni != null);
                statItem.IsFinal = !transitionsList.Exists(x => x.CodIni == statItem.Id && x.CodFin != null);
            }

            // The flags were set on tracked entities, so one SaveChanges persists all of them
            // together.
            context.SaveChanges();
        }

        public void Delete(int id)
        {
            // Only Id is set on the new StatusInfo, so the base Delete receives an entity
            // identified by its key alone.
            Delete(new StatusInfo() { Id = id });
        }

        /// <summary>
        /// Modificar un estado
        /// </summary>
        /// <param name="record">Estado</param>
        /// <returns></returns>
        [ExceptionCallHandler()]
        public override void Update(StatusInfo record)
        {
            // The whole entity is marked modified, then Final and Initial are excluded, so their
            // stored values survive whatever the incoming record holds.
            context.Entry(record).State = System.Data.Entity.EntityState.Modified;
            context.Entry(record).Property(x => x.Final).IsModified = false;
            context.Entry(record).Property(x => x.Initial).IsModified = false;
            context.SaveChanges();
        }

        [ExceptionCallHandler()]
        public override List<StatusInfo> List(System.Linq.Expressions.Expression<Func<StatusInfo, bool>> filter = null)
        {
            // A null filter becomes an always-true predicate, so every status is returned.
            if (filter == null)
                filter = x => true;

            // The anonymous projection limits the SQL to these columns. StatusInfo is built only
            // after ToList, because entity types can't be constructed inside a LINQ to Entities
            // query. The results are not tracked, and fields outside the projection, such as
            // ProjectId and ModelId, keep their defaults.
            return context.Status.Where(filter)

                .Select(s => new
                {
                    s.Id,
                    s.Name,
                    s.Description,
                    s.BackgroundColorRgb,
                    s.Final,
                    s.Initial,
                    s.Type,
                    s.Behavior
                })
                .ToList()
                .Select(y => new StatusInfo
                {
                    Id = y.Id,
                    Name = y.Name,
                    Description = y.Description,
                    BackgroundColorRgb = y.BackgroundColorRgb,
                    Final = y.Final,
                    Initial = y.Initial,
                    Type = y.Type,
                    Behavior = y.Behavior,


                })

            .ToList();
        }

        /// <summary>
        /// Listar estados sin el estado final
        /// </summary>
        /// <param name="type">Tipo de entidad</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="modelId">Id del modelo</param>
        /// <returns></returns>
        public List<StatusInfo> ListNoFinal(RenlazaType type, int? projectId, int? modelId)
        {
            // Only statuses whose stored Final equals 0 pass, so statuses flagged final are left
            // out.
            return List(x => x.Type == type && x.ProjectId == projectId && x.ModelId == modelId && x.Final == 0);
        }

        /// <summary>
        /// Listar estados iniciales
        /// </summary>
        /// <param name="type">Tipo de entidad</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="modelId">Id del modelo</param>
        /// <returns></returns>
        public List<StatusInfo> ListInitial(RenlazaType type, int? projectId, int? modelId)
        {
            // Only statuses whose stored Initial equals 1 pass.
            return List(x => x.Type == type && x.ProjectId == projectId && x.ModelId == modelId && x.Initial == 1);
        }

        public List<StatusInfo> ListSequence(int statusId, RenlazaType type, int? projectId, int? modelId)
        {
            // Returns the direct successors of statusId. With transitions A→B and A→C,
            // ListSequence for A returns B and C.
            return this.ListSearchbyTransition(m => m.Type == type && m.ProjectId == projectId && m.ModelId == modelId && m.CodIni == statusId);
        }

        public List<StatusInfo> List(RenlazaType type, int? projectId, int? modelId)
        {
            return List(x => x.Type == type && x.ProjectId == projectId && x.ModelId == modelId);
        }

        /// <summary>
        /// Obtener estado por nombre
        /// </summary>
        /// <param name="type">Tipo de entidad</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="modelId">Id del modelo</param>
        /// <param name="name">Nombre de estado</param>
        /// <returns></returns>
        [ExceptionCallHandler()]
        public StatusInfo GetbyName(RenlazaType type, int? projectId, int? modelId, string name)
        {
            // Returns null when no status matches, and the first match when several share the
            // name.
            return context.Status.FirstOrDefault(x => x.Type == type && x.ProjectId == projectId && x.ModelId == modelId && x.Name == name);
        }

        /// <summary>
        /// Busqueda con condiciones de transiciones
        /// </summary>
        /// <param name="filter">Condición</param>
        /// <returns></returns>
        private List<StatusInfo> ListSearchbyTransition(System.Linq.Expressions.Expression<Func<StatusTransitionInfo, bool>> filter)
        {
            // The transition subquery is composed into the status query. A status reached by
            // several matching transitions therefore still appears once, because the filter runs
            // over statuses.
            return List(x => this.context.Transitions.Where(filter).Select(tra => tra.CodFin).Contains(x.Id));
        }

        /// <summary>
        /// Busqueda de los identificadores de estado bajo un filtro
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <returns></returns>
        [ExceptionCallHandler()]
        public List<int> ListSearchIds(System.Linq.Expressions.Expression<Func<StatusInfo, bool>> filter = null)
        {
            if (filter == null)
                filter = x => true;

            // Only Ids are read from the database, and a null filter yields the Ids of all
            // statuses.
            return context.Status.Where(filter).Select(x => x.Id).ToList();
        }
    }
}
