/*
 * Declares the contract for tasks within a model: task records, predecessor dependencies between
 * tasks, and per-task status entries. Add, UpdateStatus and AddDependency each have an overload
 * taking a caller-supplied DateTime. Whole-model members import a ModelInfo or delete by model id.
 */
using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    public interface ITask
    {
        void Add(TaskInfo item);
        TaskInfo GetObject(int id);
        void Update(TaskInfo item);
        /// <summary>
        /// UpdateDuration is a separate member from Update, taking the same TaskInfo.
        /// </summary>
        void UpdateDuration(TaskInfo item);
        void Delete(int taskId);

        void AddDependency(TaskPredecessorInfo dependency);
        void DeleteDependency(int dependencyId);

        List<TaskInfo> ListTasksbyModel(int modelId);
        /// <summary>
        /// Predecessors are listed with both the task id and its model id.
        /// </summary>
        List<TaskInfo> ListPredecessors(int taskId, int modelId);
        List<TaskPredecessorInfo> ListDependenciesbyModel(int modelId);

        void UpdateStatus(TaskStatusInfo item);

        List<TaskStatusInfo> ListStatusbyTask(int taskId);

        List<TaskStatusInfo> ListStatusbyStatus(int statusId);
        void Add(TaskInfo item, System.DateTime now);
        void UpdateStatus(TaskStatusInfo item, System.DateTime now);
        void AddDependency(TaskPredecessorInfo dependency, System.DateTime now);
        List<TaskStatusInfo> ListStatusbyModel(int id);

        void ImportModel(ModelInfo item);
        void DeletebyModel(int modelId);
    }
}
