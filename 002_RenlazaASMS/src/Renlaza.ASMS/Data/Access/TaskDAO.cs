using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using Renlaza.ASMS.Exceptions;
using System.Linq;
using System.Threading.Tasks;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    public class TaskDAO : BaseDAO<TaskInfo, Context.BaseContext>
    {
        #region Constructor

        /// <summary>
        /// TaskDao constructor
        /// </summary>
        public TaskDAO(Context.BaseContext context)
            : base(context)
        {
        }

        #endregion

        #region Public Methods

        public void Delete(int id)
        {
            // A stub carrying only the key is enough to delete the row.
            this.Delete(new TaskInfo { Id = id });
        }

        /// <summary>
        /// Method to delete task in database. Ensure the value of entity TaskInfo is local in context
        /// </summary>
        /// <param name="item">TaskInfo entity with value to delete</param>
        [ExceptionCallHandlerAttribute(PolicyType = PolicyType.DataInformation)]
        public override void Delete(TaskInfo item)
        {
            // getting the model in the context
            TaskInfo taskLocal = context.Tasks.Local.FirstOrDefault(x => x.Id == item.Id);

            // verifying if the model exist in the context
            if (taskLocal == null)
            {
                // The given instance is attached only when no instance with the same key is
                // already tracked, which avoids a duplicate-key conflict in the context.
                taskLocal = item;
            }

            // update state context
            context.Entry<TaskInfo>(taskLocal).State = System.Data.Entity.EntityState.Deleted;

            // save changes
            context.SaveChanges();
        }

        /// <summary>
        /// Method to update a task in database
        /// </summary>
        /// <param name="item">TaskInfo entity with value to update</param>
        [ExceptionCallHandlerAttribute(PolicyType = PolicyType.DataInformation)]
        public override void Update(TaskInfo item)
        {
            // update state context
            context.Entry<TaskInfo>(item).State = System.Data.Entity.EntityState.Modified;

            // ignore values
            context.Entry<TaskInfo>(item).Property(x => x.Offset).IsModified = false;

            // Offset and ModelId are kept out of the general update, so it never moves a task to
            // another model or overwrites its offset; offset changes go through UpdateOffset.
            context.Entry<TaskInfo>(item).Property(x => x.ModelId).IsModified = false;

            // save changes
            context.SaveChanges();
        }

        /// <summary>
        /// Method to update the offset of a task in database
        /// </summary>
        /// <param name="item">TaskInfo entity with value to update</param>
        [ExceptionCallHandlerAttribute(PolicyType = PolicyType.DataInformation)]
        public void UpdateOffset(TaskInfo item)
        {
            // update state context
            context.Entry<TaskInfo>(item).State = System.Data.Entity.EntityState.Modified;

            // ignore values
            context.Entry<TaskInfo>(item).Property(x => x.Name).IsModified = false;

            // Only Offset and any properties not excluded here are written, so an offset
            // recalculation does not overwrite user-edited fields.
            context.Entry<TaskInfo>(item).Property(x => x.Description).IsModified = false;

            context.Entry<TaskInfo>(item).Property(x => x.Duration).IsModified = false;

            context.Entry<TaskInfo>(item).Property(x => x.ModelId).IsModified = false;

            // save changes
            context.SaveChanges();
        }

        /// <summary>
        /// List Tasks by Model
        /// </summary>
        /// <param name="modelId">Model Id</param>
        /// <returns>Tasklist entity</returns>
        public List<TaskInfo> ListbyModel(int modelId)
        {
            // return list of tasks
            return this.List(x => x.ModelId == modelId);
        }

        /// <summary>
        /// List Initial Tasks by Model
        /// </summary>
        /// <param name="modelId">Model Id</param>
        /// <returns>Task list</returns>
        public List<TaskInfo> ListInitialbyModel(int modelId)
        {
            // Initial tasks are those that never appear as a successor in any predecessor link of
            // the same model.
            return List(x => x.ModelId == modelId && !context.TaskPredecessors.Where(y => y.ModelId == modelId).Select(y => y.SuccesorId).Contains(x.Id));
        }

        /// <summary>
        /// List Initial Task by Status
        /// </summary>
        /// <param name="modelId">Model Id</param>
        /// <param name="statusId">Status Id</param>
        /// <returns>Task list</returns>
        public List<TaskInfo> ListInitialbyStatus(int modelId, int statusId)
        {
            // The status rows are filtered by status and Depend only; the model restriction comes
            // from the task itself.
            return List(x => x.ModelId == modelId && context.TaskStatus.Where(y => y.StatusId == statusId && y.Depend == true).Select(y => y.TaskId).Contains(x.Id));
        }

        /// <summary>
        /// List predecessors of a task
        /// </summary>
        /// <param name="taskId">Task Id</param>
        /// <param name="modelId">Model Id</param>
        /// <returns>List of predecessors</returns>
        public List<TaskInfo> ListPredecessors(int taskId,int modelId)
        {
            return List(x => x.ModelId == modelId && context.TaskPredecessors.Where(y => y.SuccesorId == taskId && y.ModelId == modelId).Select(y => y.PredecesorId).Contains(x.Id));
        }

        /// <summary>
        /// List sucessos of a task
        /// </summary>
        /// <param name="taskId">Task Id</param>
        /// <param name="modelId">Model Id</param>
        /// <returns>List of sucessos</returns>
        public List<TaskInfo> ListSuccessors(int taskId, int modelId)
        {
            // A task is dropped if it has any status row with Depend false, under any status.
            return List(x => x.ModelId == modelId && context.TaskPredecessors.Where(y => y.PredecesorId == taskId && y.ModelId == modelId).Select(y => y.SuccesorId).Contains(x.Id) && !context.TaskStatus.Where(y => y.Depend == false).Select(y => y.TaskId).Contains(x.Id));
        }

        /// <summary>
        /// List sucessos of a task
        /// </summary>
        /// <param name="taskId">Task Id</param>
        /// <returns>List of sucessos</returns>
        public List<TaskInfo> ListSuccessors(int taskId)
        {
            // This overload has no model filter, so it follows links across all models.
            return List(x => context.TaskPredecessors.Where(y => y.PredecesorId == taskId).Select(y => y.SuccesorId).Contains(x.Id));
        }

        /// <summary>
        /// Method to list ids by filter
        /// </summary>
        /// <param name="filter">Filter object</param>
        /// <returns>List of taskInfo id</returns>
        [ExceptionCallHandlerAttribute(PolicyType = PolicyType.DataInformation)]
        public List<int> ListSearchIds(System.Linq.Expressions.Expression<Func<TaskInfo, bool>> filter = null)
        {
            // With no filter, the ids of every task are returned.
            IQueryable<TaskInfo> query = context.Tasks;

            if (filter != null)
            {
                query = query.Where(filter);
            }

            // selects the ids of the tasks matching the filter
            return query.Select(x => x.Id).ToList();
        }

        /// <summary>
        /// Gets the offset of a task, the latest end of its predecessors
        /// </summary>
        /// <param name="taskId">Task Id</param>
        /// <returns>Offset of the task, 0 when it has no predecessors</returns>
        [ExceptionCallHandlerAttribute(PolicyType = PolicyType.DataInformation)]
        public int GetOffset(int taskId)
        {
            var offset = 0;

            // The offset is the latest end among the task's predecessors, each ending at Offset +
            // Duration; predecessors ending at 3 + 2 and 4 + 5 give 9. Predecessor links are
            // matched here by successor id only, without a model filter.
            var OffsetMax = context.Tasks.Where(x 
                => this.context.TaskPredecessors.Where(y => y.SuccesorId == taskId).Select(y => y.PredecesorId).Contains(x.Id))
                .Max(x => x.Offset + x.Duration);

            // A null maximum, as when the task has no predecessors, leaves the offset at 0.
            if (OffsetMax != null)
            {
                offset = (int)OffsetMax;
            }

            return offset;
        }
        #endregion
    }
}
