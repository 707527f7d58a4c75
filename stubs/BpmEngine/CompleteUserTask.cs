// Stand-in for the Org.Reddragonit.BpmEngine delegate CompleteUserTask.
namespace Org.Reddragonit.BpmEngine
{
    /// <summary>
    /// Completa una tarea de usuario.
    /// </summary>
    public delegate void CompleteUserTask(string taskID, ProcessVariablesContainer variables, string completedByID);
}
