using System.Collections.Generic;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Accion de una regla del motor de reglas
    /// </summary>
    public class RuleActionInfo
    {
        /// <summary>
        /// Regla
        /// </summary>
        public int RuleId { get; set; }

        /// <summary>
        /// Tipo de accion (define la clase RuleActionContext que la ejecuta)
        /// </summary>
        public int RuleActionTypeId { get; set; }

        /// <summary>
        /// Orden de ejecucion
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Parametros de la accion
        /// </summary>
        public Dictionary<string, string> ParameterList { get; set; } = new Dictionary<string, string>();
    }
}
