// Stand-in for Org.Reddragonit.BpmEngine.Interfaces.IElement (Org.Reddragonit.BpmEngine): an element of the BPMN definition.
using System.Xml;

namespace Org.Reddragonit.BpmEngine.Interfaces
{
    /// <summary>
    /// Elemento de la definicion del proceso.
    /// </summary>
    public interface IElement
    {
        /// <summary>
        /// Nodos hijos del elemento.
        /// </summary>
        XmlNode[] SubNodes { get; }
    }
}
