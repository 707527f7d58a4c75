using System.Collections.Generic;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Definicion de la condicion de una regla
    /// </summary>
    public class RuleDefinitionInfo
    {
        /// <summary>
        /// Sentencias
        /// </summary>
        public List<RuleStatementInfo> Statements { get; set; } = new List<RuleStatementInfo>();

        /// <summary>
        /// Estructura logica que une las sentencias por su identificador (p. ej. "C1 &amp;&amp; (C2 || C3)")
        /// </summary>
        public string Structure { get; set; }
    }
}
