using System;
using System.Collections.Generic;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Entidad donde se almacenan las acciones.
    /// </summary>
    [Serializable]
    public class RuleActionInfo
    {
        /// <summary>
        /// Constructor de la entidad.
        /// </summary>
        public RuleActionInfo() { }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the rule id.
        /// </summary>
        /// <value>The rule id.</value>
        public int RuleId { get; set; }

        /// <summary>
        /// Gets or sets the type id.
        /// </summary>
        /// <value>The type id.</value>
        public ActionType? TypeId { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>The order.</value>
        public int? Order { get; set; }
        /// <summary>
        /// Gets or sets the params.
        /// </summary>
        /// <value>The params.</value>
        public List<RuleParamInfo> Params { get; set; }
    }
}
