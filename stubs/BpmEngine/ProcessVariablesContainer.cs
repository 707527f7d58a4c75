// Stand-in for Org.Reddragonit.BpmEngine.ProcessVariablesContainer (Org.Reddragonit.BpmEngine).
using System.Collections.Generic;
using System.Linq;

namespace Org.Reddragonit.BpmEngine
{
    /// <summary>
    /// Variables de una instancia de proceso.
    /// </summary>
    public class ProcessVariablesContainer
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        /// <summary>
        /// Valor de una variable; null si no existe.
        /// </summary>
        public object this[string name]
        {
            get { return Values.TryGetValue(name, out object value) ? value : null; }
            set { Values[name] = value; }
        }

        /// <summary>
        /// Nombres de las variables.
        /// </summary>
        public string[] FullKeys => Values.Keys.ToArray();
    }
}
