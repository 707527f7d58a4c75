// Stand-in for Org.Reddragonit.BpmEngine.Interfaces.IStepElement (Org.Reddragonit.BpmEngine): a step (task) of the BPMN definition.
namespace Org.Reddragonit.BpmEngine.Interfaces
{
    /// <summary>
    /// Paso (tarea) del proceso.
    /// </summary>
    public interface IStepElement
    {
        /// <summary>
        /// Elemento extensionElements del paso, o null.
        /// </summary>
        IElement ExtensionElement { get; }
    }
}
