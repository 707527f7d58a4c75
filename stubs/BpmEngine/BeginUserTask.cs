// Stand-in for the Org.Reddragonit.BpmEngine delegate BeginUserTask.
using Org.Reddragonit.BpmEngine.Interfaces;

namespace Org.Reddragonit.BpmEngine
{
    /// <summary>
    /// Se llama al llegar a una tarea de usuario.
    /// </summary>
    public delegate void BeginUserTask(IStepElement task, ProcessVariablesContainer variables, CompleteUserTask completeCallback, ErrorUserTask errorCallBack);
}
