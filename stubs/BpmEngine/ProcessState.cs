// Part of the Org.Reddragonit.BpmEngine stand-in: what BusinessProcess.State returns; the XML is this stand-in's own, not the engine's.
using System.Xml;

namespace Org.Reddragonit.BpmEngine
{
    /// <summary>
    /// Estado guardable de una instancia de proceso.
    /// </summary>
    public class ProcessState
    {
        internal ProcessState(XmlDocument document)
        {
            Document = document;
        }

        /// <summary>
        /// Estado como XML: variables y tareas de usuario abiertas.
        /// </summary>
        public XmlDocument Document { get; }
    }
}
