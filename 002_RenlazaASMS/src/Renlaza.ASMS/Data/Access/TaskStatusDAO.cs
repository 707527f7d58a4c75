using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Operaciones de tareas de iteraciones
    /// </summary>
    public class TaskStatusDAO : BaseDAO<TaskStatusInfo, BaseContext>
    {
        #region Constructores

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public TaskStatusDAO(BaseContext context) : base(context)
        {
        }

        #endregion

        /// <summary>
        /// Actualizar tarea de iteración
        /// </summary>
        [ExceptionCallHandler]
        public override void Update(TaskStatusInfo record)
        {
            // This checks only entities this context already tracks, without querying the
            // database. Copying values onto a tracked instance avoids attaching a second object
            // with the same TaskId and StatusId. Otherwise the record is attached as Modified and
            // all its columns are written.
            var dbStatus = context.TaskStatus.Local.Where(x => x.TaskId == record.TaskId && x.StatusId == record.StatusId).FirstOrDefault();
            if (dbStatus != null)
                context.Entry(dbStatus).CurrentValues.SetValues(record);
            else
                context.Entry(record).State = System.Data.Entity.EntityState.Modified;
            context.SaveChanges();
        }

        /// <summary>
        /// Lista las tareas de iteraciones de un proyecto
        /// </summary>
        public List<TaskStatusInfo> ListbyModel(int modelId)
        {
            return List(x => context.Tasks.Where(y => y.ModelId == modelId).OrderBy(y => y.Id).Select(y => y.Id).Contains(x.TaskId));
        }

        /// <summary>
        /// Lista las tareas de iteración y el color de su iteración
        /// </summary>
        [ExceptionCallHandler]
        public override List<TaskStatusInfo> List(System.Linq.Expressions.Expression<System.Func<TaskStatusInfo, bool>> filter = null)
        {
            // A null filter becomes match-all so Where always receives an expression.
            if (filter == null) filter = x => true;
            // The results are built after ToList because LINQ to Entities cannot construct a
            // mapped entity type inside the query. The returned copies are untracked, but the
            // joined TaskStatus rows become tracked, and Update finds those in Local. The inner
            // join drops rows whose StatusId has no Status.
            return (from task in context.TaskStatus.Where(filter)
                    join sta in context.Status on task.StatusId equals sta.Id
                    select new { task, sta.Name, sta.BackgroundColorRgb })
                    .ToList().Select(y => new TaskStatusInfo { StatusId = y.task.StatusId, StatusName = y.Name, TaskId = y.task.TaskId, Block = y.task.Block, Depend = y.task.Depend, StringStatusColor = y.BackgroundColorRgb }).ToList();
        }

        /// <summary>
        /// Lista las tareas de una iteración
        /// </summary>
        public List<TaskStatusInfo> ListbyStatus(int statusId)
        {
            return List(x => x.StatusId == statusId);
        }

        /// <summary>
        /// Lista las iteraciones de una tarea
        /// </summary>
        public List<TaskStatusInfo> ListbyTask(int taskId)
        {
            return List(x => x.TaskId == taskId);
        }

        /// <summary>
        /// Inserta la tarea en todas las iteraciones
        /// </summary>
        [ExceptionCallHandler]
        public void AddbyTask(int taskId, int? modelId)
        {
            // Status ids are materialized first so the new rows are built in memory, each with
            // Block false. If the model has no statuses, nothing is added.
            context.TaskStatus.AddRange(context.Status
                .Where(x => x.ModelId == modelId)
                .Select(s => s.Id)
                .ToList()
                .Select(y => new TaskStatusInfo { TaskId = taskId, StatusId = y, Block = false }));
            context.SaveChanges();
        }

        /// <summary>
        /// Elimina todas las iteraciones de una tarea
        /// </summary>
        [ExceptionCallHandler]
        public void DeletebyTask(int taskId)
        {
            context.TaskStatus.RemoveRange(context.TaskStatus.Where(x => x.TaskId == taskId));
            context.SaveChanges();
        }

        /// <summary>
        /// Inserta todas las tareas del proyecto en la iteración
        /// </summary>
        [ExceptionCallHandler]
        public void AddbyStatus(int statusId, int? modelId)
        {
            context.TaskStatus.AddRange(context.Tasks
                .Where(x => x.ModelId == modelId)
                .Select(s => s.Id)
                .ToList()
                .Select(y => new TaskStatusInfo { TaskId = y, StatusId = statusId, Block = false }));
            context.SaveChanges();
        }

        /// <summary>
        /// Elimina las tareas de iteración con el id
        /// </summary>
        [ExceptionCallHandler]
        public void DeletebyStatus(int statusId)
        {
            context.TaskStatus.RemoveRange(context.TaskStatus.Where(x => x.StatusId == statusId));
            context.SaveChanges();
        }
    }
}
