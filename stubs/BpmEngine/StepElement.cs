// Part of the Org.Reddragonit.BpmEngine stand-in: an element of the BPMN definition seen as IStepElement/IElement.
using System.Linq;
using System.Xml;
using Org.Reddragonit.BpmEngine.Interfaces;

namespace Org.Reddragonit.BpmEngine
{
    internal class StepElement : IStepElement, IElement
    {
        private readonly XmlElement element;

        public StepElement(XmlElement element)
        {
            this.element = element;
        }

        public IElement ExtensionElement
        {
            get
            {
                XmlElement extension = element.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "extensionElements");
                return extension == null ? null : new StepElement(extension);
            }
        }

        public XmlNode[] SubNodes => element.ChildNodes.Cast<XmlNode>().ToArray();
    }
}
