using System;
using System.Collections.Generic;
using System.Data.Entity;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Interfaces;
using System.Security.Permissions;
using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Business class for tasks management
    /// </summary>
    public class Task : ITask 
    {

        /// <summary>
        /// Context to database
        /// </summary>
        private readonly BaseContext context;


        /// <summary>
        /// Each DAO is created only on first read of its property, so a method that touches one
        /// module never builds the others.
        /// </summary>
        private readonly Lazy<TaskDAO> lazyModuleTask;
        private readonly Lazy<TaskPredecessorDAO> lazyModulePredecessor;
        private readonly Lazy<TaskStatusDAO> lazyModuleStatus;


        /// <summary>
        /// DAO Module for Task
        /// </summary>
        private TaskDAO moduleTask { get { return lazyModuleTask.Value; } }

        /// <summary>
        /// DAO Module for Predecessor
        /// </summary>
        private TaskPredecessorDAO modulePredecessor { get { return lazyModulePredecessor.Value; } }

        /// <summary>
        /// DAO Module for Status
        /// </summary>
        private TaskStatusDAO moduleStatus { get { return lazyModuleStatus.Value; } }

        /// <summary>
        /// No argument is checked here. A null Lazy fails only when its property is first read, not
        /// at construction.
        /// </summary>
        public Task(BaseContext _context, 
            System.Lazy<TaskDAO> _lazyModuleTask, 
            System.Lazy<TaskPredecessorDAO> _lazyModulePredecessor,
            System.Lazy<TaskStatusDAO> _lazyModuleStatus)
        {
            context = _context;
            lazyModuleTask = _lazyModuleTask;
            lazyModulePredecessor = _lazyModulePredecessor;
            lazyModuleStatus = _lazyModuleStatus;
        }


        /// <summary>
        /// Lista las tareas asociadas a un modelo
        /// </summary>
        /// <param name="id">ID del modelo</param>
        /// <returns>Lista de tareas</returns> 
        [ExceptionCallHandler(PolicyType.Business)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Tasks.List")]  
        public List<TaskInfo> ListTasksbyModel(int id)
        {
            return moduleTask.ListbyModel(id);
        }

        /// <summary>
        /// Lista las dependencias asociadas a un modelo
        /// </summary>
        /// <param name="modelId">ID del Modelo</param>
        /// <returns>Lista de dependencias</returns>
        [ExceptionCallHandler(PolicyType.Business)]
        public List<TaskPredecessorInfo> ListDependenciesbyModel(int modelId)
        {
            // The stored link type is overwritten on every returned item, so callers always see
            // FinishStart whatever was saved.
            var result = modulePredecessor.ListbyModel(modelId);
            foreach(TaskPredecessorInfo item in result)
            {
                item.Type = TaskPredecessorType.FinishStart;
            }
            return result;
        }

        /// <summary>
        /// Lista los status asociados a un modelo
        /// </summary>
        /// <param name="id">ID del modelo</param>
        /// <returns>Lista de status asociados a un modelo</returns>   
        public List<TaskStatusInfo> ListStatusbyModel(int id)
        {
            return moduleStatus.ListbyModel(id);
        }

        /// <summary>
        /// Adds a task
        /// </summary>
        /// <param name="item">Object of TaskInfo type with information of new status task</param> 
        [ExceptionCallHandler(PolicyType.Business)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Tasks.Add")]  
        public void Add(TaskInfo item)
        {            
            // The task row and its status rows commit together. On any exception both are rolled
            // back, and `throw;` rethrows with the original stack.
            using (var transaction = context.Database.BeginTransaction())
            {
                 try
                 {
                     DateTime now = DateTime.Now;
                     Add(item, now);
                     transaction.Commit();
                 }
                 catch (Exception)
                 {
                     transaction.Rollback();
                     throw;
                 }
            }            
        }

        /// <summary>
        /// Metodo que adiciona una tarea
        /// </summary>
        /// <param name="item">Objeto de TaskInfo con la informacion de la tarea</param>
        public void Add(TaskInfo item, DateTime now)
        {
            // This overload opens no transaction and runs in whatever the caller has open, as
            // ImportModel does. A new task starts at offset 0 because it has no links yet;
            // AddDependency recomputes it later.
            item.Offset = 0;
            moduleTask.Add(item);
            // Must follow moduleTask.Add, which is where item.Id comes from for the status rows.
            moduleStatus.AddbyTask(item.Id, item.ModelId);
        }

        /// <summary>
        /// Metodo que lista las tareas predecesoras a una tarea
        /// </summary>
        /// <param name="taskId">ID de la tarea</param>
        /// <param name="modelId">ID del modelo</param>
        /// <returns>Lista de Tareas</returns>
        [ExceptionCallHandler(PolicyType.Business)]
        public List<TaskInfo> ListPredecessors(int taskId, int modelId)
        {
            return moduleTask.ListPredecessors(taskId, modelId);
        }

        /// <summary>
        /// Obtiene una tarea
        /// </summary>
        /// <param name="id">Id de la tarea</param>
        /// <returns>Objeto de TaskInfo con la informacion de la tarea</returns>
        [ExceptionCallHandler(PolicyType.Business)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Tasks.GetObject")]  
        public TaskInfo GetObject(int id)
        {
            return moduleTask.GetObject(id);
        }

        /// <summary>
        /// Edita tarea
        /// </summary>
        /// <param name="item">Objeto de TaskInfo con la informacion de la tarea</param>
        [ExceptionCallHandler(PolicyType.Business)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Tasks.Update")] 
        public void Update(TaskInfo item)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // The duration is saved before UpdateOffset, so GetOffset reads the new values
                    // when it recomputes this task and its successors.
                    moduleTask.Update(item);
                    UpdateOffset(item);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                } 
            }

        }


        /// <summary>
        /// Actualiza solo la duracion de una tarea
        /// </summary>
        /// <param name="item">TaskInfo a actualizar</param>
        public void UpdateDuration(TaskInfo item)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // Only Duration is copied from the argument onto the stored task; other fields
                    // in item are ignored. An unknown id changes nothing but still commits.
                    TaskInfo task = moduleTask.GetObject(item.Id);
                    if (task != null)
                    {
                        task.Duration = item.Duration;
                        moduleTask.Update(task);
                        UpdateOffset(task);
                    }
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                } 
            }
        }


        /// <summary>
        /// Actualiza el offset de una tarea
        /// </summary>
        private void UpdateOffset(int taskId)
        {
            TaskInfo item = moduleTask.GetObject(taskId);
            UpdateOffset(item);
        }

        /// <summary>
        /// Actualiza el offset de una tarea
        /// </summary>
        private void UpdateOffset(TaskInfo task)
        {
            // The edited task is marked visited before the walk. For a chain A→B→C, changing A
            // recomputes A, then B, then C.
            List<int> passed = new List<int>();
            passed.Add(task.Id);
            task.Offset = moduleTask.GetOffset(task.Id);
            moduleTask.UpdateOffset(task);            
            UpdateOffsetRecursive(task.Id, passed);
        }

        /// <summary>
        /// Actualiza el offset de las tareas
        /// </summary>
        private void UpdateOffsetRecursive(int taskId, List<int> passed)
        {
            List<TaskInfo> list = moduleTask.ListSuccessors(taskId);
            foreach(TaskInfo item in list)
            {
                var offset = moduleTask.GetOffset(item.Id);
                // A task already visited is walked again only when its offset changed, so a cycle
                // cannot recurse forever. A task reached by two paths is still corrected. With A→C
                // and A→B→C, C is set via A and fixed again after B moves.
                bool visited = passed.Exists(x => x == item.Id);
                if(!visited || item.Offset != offset)
                {
                    if (!visited)
                    {
                        passed.Add(item.Id);
                    }
                    item.Offset = offset;
                    moduleTask.UpdateOffset(item);
                    UpdateOffsetRecursive(item.Id, passed);
                }
            }
        }

        /// <summary>
        /// Actualiza el offset de las tareas
        /// </summary>
        private void UpdateOffsetRecursive(List<TaskInfo> list)
        {
            // Used after a delete: each former successor is a new root. The visited list is shared
            // across roots, so a common descendant is revisited only if its offset changed.
            List<int> passed = new List<int>();
            foreach(TaskInfo item in list)
            {
                passed.Add(item.Id);
                item.Offset = moduleTask.GetOffset(item.Id);
                moduleTask.UpdateOffset(item);
                UpdateOffsetRecursive(item.Id, passed);
            }
        }

        /// <summary>
        /// Verifica si existe un loop a la hora de agregar
        /// una nueva dependencia
        /// </summary>
        private bool isLoop(int predecesorId, int succesorId)
        {
            
            // The predecessor sits at index 0. If the walk from the proposed successor reaches it,
            // the new link would close a cycle. With A→B present, adding B→A calls isLoop(B, A),
            // walks from A, reaches B and returns true.
            List<int> passed = new List<int>();
            passed.Add(predecesorId);

            return isLoopRecursive(succesorId, passed);
        }

        private bool isLoopRecursive(int taskId, List<int> passed)
        {
            bool result = false;
            // passed[0] is always the predecessor being linked.
            if (taskId == passed[0])
            {
                result = true;
            }
            else if (!passed.Exists(x => x == taskId))
            {
                // The task is marked before its successors are walked, so shared descendants are
                // explored once.
                passed.Add(taskId);
                List<TaskInfo> successors = moduleTask.ListSuccessors(taskId);
                foreach (TaskInfo item in successors)
                {
                    // `|=` does not short-circuit. Every successor is still walked after a loop is
                    // found.
                    result |= isLoopRecursive(item.Id, passed);
                }
            }
            return result;

        }

        /// <summary>
        /// Eliminar tarea
        /// </summary>
        /// <param name="taskId">ID de la tarea a eliminar</param>
        [ExceptionCallHandler(PolicyType.Business)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Tasks.Delete")] 
        public void Delete(int taskId)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    DeleteInternal(taskId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                } 
            }
        }

        public void DeleteInternal(int taskId)
        {
            // Successors are read first, because once both link directions are deleted
            // ListSuccessors would return nothing for this task.
            List<TaskInfo> successors = moduleTask.ListSuccessors(taskId);
            modulePredecessor.DeletebySuccesor(taskId);
            modulePredecessor.DeletebyPredecesor(taskId);
            moduleStatus.DeletebyTask(taskId);
            // The task row goes last, after every link and status row that names it. Its former
            // successors are then recomputed because they lost a predecessor.
            moduleTask.Delete(taskId);
            UpdateOffsetRecursive(successors);
        }

        public void DeletebyModel(int modelId)
        {
            // Opens no transaction of its own. Each task is removed with its links and statuses
            // through DeleteInternal.
            var ids = moduleTask.ListSearchIds(x => x.ModelId == modelId);
            foreach(int id in ids)
            {
                DeleteInternal(id);
            }
        }


        /// <summary>
        /// Agrega una dependencia
        /// </summary>
        /// <param name="dependency">Objeto con la descripcion de la dependencia</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void AddDependency(TaskPredecessorInfo dependency)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    DateTime now = DateTime.Now;
                    AddDependency(dependency, now);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                } 
            }
            
        }

        public void AddDependency(TaskPredecessorInfo dependency, DateTime now)
        {
            // A link that would form a cycle is skipped silently, with no row and no error.
            // `.Value` throws InvalidOperationException if either id is null.
            if (!isLoop(dependency.PredecesorId.Value, dependency.SuccesorId.Value))
            { 
                modulePredecessor.Add(dependency);
                // Only the successor and its descendants can move; the predecessor's offset is
                // untouched.
                UpdateOffset(dependency.SuccesorId.Value);
            }

        }

        /// <summary>
        /// Elimina una dependencia
        /// </summary>
        /// <param name="dependencyId">ID de la dependencia</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void DeleteDependency(int dependencyId)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // The successor id is read from the loaded link, so offsets are recomputed
                    // after the link is gone.
                    TaskPredecessorInfo dependency = modulePredecessor.GetObject(dependencyId);
                    modulePredecessor.Delete(dependency);
                    UpdateOffset(dependency.SuccesorId.Value);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                } 
            }
            
        }

        /// <summary>
        /// Edita el status de una tarea
        /// </summary>
        /// <param name="item">TaskStatusInfo con los datos del estado de la tarea a editar</param>
        [ExceptionCallHandler(PolicyType.Business)]
        public void UpdateStatus(TaskStatusInfo item)
        {
            // No transaction is opened here; this is a single status update.
            DateTime now = DateTime.Now;
            UpdateStatus(item, now);
        }

        /// <summary>
        /// Metodo que edita el status de una tarea
        /// </summary>
        /// <param name="item">TaskStatusInfo con los datos del estado de la tarea a editar</param>
        public void UpdateStatus(TaskStatusInfo item, DateTime now)
        {
            moduleStatus.Update(item);   
        }


        /// <summary>
        /// Lista los estados asociados a un status
        /// </summary>
        /// <param name="statusId">ID del status de las tareas</param>
        /// <returns>Lista de estados asociados a un status</returns>
        [ExceptionCallHandler(PolicyType.Business)]
        public List<TaskStatusInfo> ListStatusbyStatus(int statusId)
        {
            return moduleStatus.ListbyStatus(statusId);
        }

        /// <summary>
        /// Lista los estados asociados a una tarea
        /// </summary>
        /// <param name="taskId">ID de la tarea</param>
        /// <returns>Lista de estados </returns>
        [ExceptionCallHandler(PolicyType.Business)]
        public List<TaskStatusInfo> ListStatusbyTask(int taskId)
        {
            return moduleStatus.ListbyTask(taskId);
        }

        /// <summary>
        /// Adds every task under this model and rewrites the status and link references from each
        /// old id to its new id. Dependencies are added only after all tasks exist.
        /// </summary>
        public void ImportModel(ModelInfo item)
        {
            DateTime now = DateTime.Now;

            int oldId;
            int newId;
            // These sets record objects already rewritten, so a rewritten id that equals a later
            // task's old id is not rewritten twice. If old task 1 becomes 2, a link with
            // PredecesorId 1 becomes 2, and without the set it would be changed again when old
            // task 2 is processed.
            var remappedStatus = new HashSet<TaskStatusInfo>();
            var remappedPredecesor = new HashSet<TaskPredecessorInfo>();
            // Predecessor and successor ends use separate sets, since one link has both ends
            // rewritten independently.
            var remappedSuccesor = new HashSet<TaskPredecessorInfo>();
            foreach (TaskInfo task in item.Tasks)
            {
                oldId = task.Id;
                task.ModelId = item.Id;
                Add(task, now);
                newId = task.Id;
                foreach (TaskStatusInfo found in item.TaskStatus)
                {
                    if (found.TaskId == oldId && remappedStatus.Add(found))
                    {
                        found.TaskId = newId;
                    }
                }
                foreach (TaskPredecessorInfo found in item.TaskPredecessors)
                {
                    if (found.PredecesorId == oldId && remappedPredecesor.Add(found))
                    {
                        found.PredecesorId = newId;
                    }
                    if (found.SuccesorId == oldId && remappedSuccesor.Add(found))
                    {
                        found.SuccesorId = newId;
                    }
                }

            }

            // Runs after every task is added, so each status already carries its new task id and
            // the rows from AddbyTask exist.
            foreach (TaskStatusInfo taskStatus in item.TaskStatus)
            {
                UpdateStatus(taskStatus, now);
            }
            // Every link now has both ends on new ids. Each AddDependency still runs the loop
            // check and recomputes offsets.
            foreach (TaskPredecessorInfo taskPredecessor in item.TaskPredecessors)
            {
                taskPredecessor.ModelId = item.Id;
                AddDependency(taskPredecessor, now);
            }
        }

    }
}
