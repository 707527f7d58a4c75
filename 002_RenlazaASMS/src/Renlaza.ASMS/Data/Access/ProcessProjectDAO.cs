/*
 * Wraps a process id and a project id in a new ProcessProjectInfo link entity and passes it to the
 * inherited BaseDAO Add or Delete, so callers pass two ints.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    public class ProcessProjectDAO : BaseDAO<ProcessProjectInfo, BaseContext>
    {
        public ProcessProjectDAO(BaseContext context) : base(context) { }

        public void Add(int processId, int projectId)
        {
            Add(new ProcessProjectInfo { ProcessId = processId, ProjectId = projectId });
        }

        /// <summary>
        /// Elimina el registro
        /// </summary>
        /// <param name="processId">Identificador del proceso</param>
        /// <param name="projectId">Identificador del paquete de datos</param>
        public void Delete(int processId, int projectId)
        {
            // The new instance holds only the two ids, so they are all that identify the row to
            // remove.
            Delete(new ProcessProjectInfo { ProcessId = processId, ProjectId = projectId });
        }
    }
}
