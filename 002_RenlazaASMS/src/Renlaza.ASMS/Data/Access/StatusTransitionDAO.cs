using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Acceso a datos de las transiciones entre estados. Una transición sin estado inicial (CodIni nulo) es la
    /// entrada al estado inicial de un flujo.
    /// </summary>
    public class StatusTransitionDAO : BaseDAO<StatusTransitionInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusTransitionDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public StatusTransitionDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Delete(int id)
        {
            Delete(new StatusTransitionInfo { Id = id });
        }

        /// <summary>
        /// Lista las transiciones de un flujo (de un proyecto o de un modelo).
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="initials">Indica si se incluyen las transiciones de entrada (sin estado inicial).</param>
        /// <returns></returns>
        public List<StatusTransitionInfo> List(RenlazaType type, int? projectId, int? modelId, bool initials)
        {
            return List(x => x.Type == type && x.ProjectId == projectId && x.ModelId == modelId && (initials || x.CodIni != null));
        }

        /// <summary>
        /// Obtiene la transición de entrada a un estado.
        /// </summary>
        /// <param name="statusId">The status identifier.</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public StatusTransitionInfo GetInitial(int statusId)
        {
            return context.Transitions.FirstOrDefault(x => x.CodIni == null && x.CodFin == statusId);
        }

        /// <summary>
        /// Elimina las transiciones que salen de un estado o llegan a él.
        /// </summary>
        /// <param name="statusId">The status identifier.</param>
        [ExceptionCallHandler]
        public void DeletebyState(int statusId)
        {
            context.Transitions.RemoveRange(context.Transitions.Where(x => x.CodIni == statusId || x.CodFin == statusId));
            context.SaveChanges();
        }
    }
}
