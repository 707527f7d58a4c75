// Stand-in for the Org.Reddragonit.BpmEngine delegate ErrorUserTask.
using System;

namespace Org.Reddragonit.BpmEngine
{
    /// <summary>
    /// Informa que una tarea de usuario fallo.
    /// </summary>
    public delegate void ErrorUserTask(string taskID, Exception error);
}
