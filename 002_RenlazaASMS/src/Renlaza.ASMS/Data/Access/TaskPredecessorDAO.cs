using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Operaciones de tareas predecesoras
    /// </summary>
    public class TaskPredecessorDAO : BaseDAO<TaskPredecessorInfo, BaseContext>
    {
        #region Constructores

        public TaskPredecessorDAO(BaseContext context)
            : base(context)
        {
        }

        #endregion
        
        /// <summary>
        /// Eliminar tarea predecesora
        /// </summary> 
        public void Delete(int id)
        {
            Delete(new TaskPredecessorInfo { Id = id });
        }

        /// <summary>
        /// Lista las relaciones entre tareas
        /// </summary>
        public List<TaskPredecessorInfo> ListbyModel(int modelId)
        {
            return List(x => x.ModelId == modelId);
        }

        /// <summary>
        /// Elimina todas las predecesoras relacionadas con una tarea
        /// </summary>
        [ExceptionCallHandler]
        public void DeletebyPredecesor(int predecesorId)
        {
            // Loads every relation where the task is the predecessor and deletes them on save.
            // Relations where it is the successor stay, so removing a task also needs
            // DeletebySuccesor. With no match, SaveChanges still runs and writes nothing.
            context.TaskPredecessors.RemoveRange(context.TaskPredecessors.Where(x => x.PredecesorId == predecesorId));
            context.SaveChanges();
        }

        /// <summary>
        /// Elimina todas las predecesoras relacionadas con una tarea
        /// </summary>
        [ExceptionCallHandler]
        public void DeletebySuccesor(int succesorId)
        {
            // This is the successor-side counterpart of DeletebyPredecesor.
            context.TaskPredecessors.RemoveRange(context.TaskPredecessors.Where(x => x.SuccesorId == succesorId));
            context.SaveChanges();
        }
    }
}
