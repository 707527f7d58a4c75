// Stand-in for the Org.Reddragonit.BpmEngine delegate ProcessSendTask.
using Org.Reddragonit.BpmEngine.Interfaces;

namespace Org.Reddragonit.BpmEngine
{
    /// <summary>
    /// Se llama al llegar a una tarea de envio; puede cambiar las variables.
    /// </summary>
    public delegate void ProcessSendTask(IStepElement task, ref ProcessVariablesContainer variables);
}
