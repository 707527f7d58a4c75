// Stand-in for Org.Reddragonit.BpmEngine.BusinessProcess (Org.Reddragonit.BpmEngine, not served). It is not a BPM engine:
// it walks the sequence flows of the BPMN definition from its startEvent, calls ProcessSendTask at each sendTask, stops at
// each userTask (calling BeginUserTask) until CompleteUserTask, and ends at endEvent. Any other element is passed through
// along all its outgoing flows: conditions, gateways, timers, scripts and messages are not evaluated; each element runs once per walk.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Org.Reddragonit.BpmEngine
{
    /// <summary>
    /// Proceso de negocio definido en BPMN.
    /// </summary>
    public class BusinessProcess
    {
        private readonly XmlDocument definition;
        private ProcessVariablesContainer variables = new ProcessVariablesContainer();
        private readonly List<string> openTasks = new List<string>();

        /// <summary>
        /// Crea el proceso a partir de su definicion BPMN.
        /// </summary>
        public BusinessProcess(XmlDocument doc)
        {
            definition = doc;
        }

        /// <summary>
        /// Se llama al llegar a una tarea de usuario.
        /// </summary>
        public BeginUserTask BeginUserTask { get; set; }

        /// <summary>
        /// Se llama al llegar a una tarea de envio.
        /// </summary>
        public ProcessSendTask ProcessSendTask { get; set; }

        /// <summary>
        /// Estado actual: variables y tareas de usuario abiertas.
        /// </summary>
        public ProcessState State
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("ProcessState");
                doc.AppendChild(root);
                foreach (KeyValuePair<string, object> pair in variables.Values.Where(x => x.Value != null))
                {
                    XmlElement node = doc.CreateElement("Variable");
                    node.SetAttribute("Name", pair.Key);
                    node.SetAttribute("Type", pair.Value.GetType().FullName);
                    node.InnerText = pair.Value is DateTime date ? date.ToString("o") : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                    root.AppendChild(node);
                }
                foreach (string id in openTasks)
                {
                    XmlElement node = doc.CreateElement("UserTask");
                    node.SetAttribute("Id", id);
                    root.AppendChild(node);
                }
                return new ProcessState(doc);
            }
        }

        /// <summary>
        /// Copia el proceso, con o sin su estado y sus delegados.
        /// </summary>
        public BusinessProcess Clone(bool includeState, bool setDelegates)
        {
            BusinessProcess copy = new BusinessProcess(definition);
            if (includeState)
                copy.LoadState(State.Document);
            if (setDelegates)
            {
                copy.BeginUserTask = BeginUserTask;
                copy.ProcessSendTask = ProcessSendTask;
            }
            return copy;
        }

        /// <summary>
        /// Carga un estado guardado con State.
        /// </summary>
        public void LoadState(XmlDocument doc)
        {
            variables = new ProcessVariablesContainer();
            openTasks.Clear();
            foreach (XmlElement node in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                if (node.Name == "UserTask")
                {
                    openTasks.Add(node.GetAttribute("Id"));
                }
                else if (node.Name == "Variable")
                {
                    Type type = Type.GetType(node.GetAttribute("Type"));
                    variables[node.GetAttribute("Name")] = type == null || type == typeof(string) ? node.InnerText
                        : type == typeof(DateTime) ? DateTime.Parse(node.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                        : Convert.ChangeType(node.InnerText, type, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Inicia el proceso desde su startEvent con las variables dadas.
        /// </summary>
        public void BeginProcess(ProcessVariablesContainer variables)
        {
            this.variables = variables;
            XmlElement start = Elements().FirstOrDefault(x => x.LocalName == "startEvent");
            if (start != null)
                Walk(start, new HashSet<string>());
        }

        /// <summary>
        /// Completa una tarea de usuario abierta y sigue el proceso (quien la completa no se guarda).
        /// </summary>
        public void CompleteUserTask(string taskID, ProcessVariablesContainer variables, string completedByID)
        {
            if (!openTasks.Remove(taskID))
                throw new InvalidOperationException("The user task " + taskID + " is not open.");
            foreach (KeyValuePair<string, object> pair in variables.Values)
                this.variables[pair.Key] = pair.Value;
            Next(Element(taskID), new HashSet<string>());
        }

        /// <summary>
        /// Espera a que el proceso se detenga; aqui todo corre dentro de BeginProcess y CompleteUserTask, asi que vuelve enseguida.
        /// </summary>
        public void WaitForCompletion()
        {
        }

        /// <summary>
        /// Suspende el proceso; nada corre en segundo plano, asi que no hay nada que detener.
        /// </summary>
        public void Suspend()
        {
        }

        /// <summary>
        /// Reanuda el proceso; ver Suspend.
        /// </summary>
        public void Resume()
        {
        }

        private IEnumerable<XmlElement> Elements() => definition.GetElementsByTagName("*").OfType<XmlElement>();

        private XmlElement Element(string id) => Elements().First(x => x.GetAttribute("id") == id);

        private void Walk(XmlElement element, HashSet<string> done)
        {
            if (!done.Add(element.GetAttribute("id")))
                return;
            switch (element.LocalName)
            {
                case "endEvent":
                    return;
                case "userTask":
                    string id = element.GetAttribute("id");
                    openTasks.Add(id);
                    BeginUserTask?.Invoke(new StepElement(element), variables, CompleteUserTask, (taskID, error) => openTasks.Remove(taskID));
                    return;
                case "sendTask":
                    ProcessSendTask?.Invoke(new StepElement(element), ref variables);
                    break;
            }
            Next(element, done);
        }

        private void Next(XmlElement element, HashSet<string> done)
        {
            string id = element.GetAttribute("id");
            foreach (XmlElement flow in Elements().Where(x => x.LocalName == "sequenceFlow" && x.GetAttribute("sourceRef") == id).ToList())
                Walk(Element(flow.GetAttribute("targetRef")), done);
        }
    }
}
