using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Action type row. ControlName names the user control tied to this action type.
    /// </summary>
    [Serializable]
    public class RuleActionTypeInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Bombre del tipo de acción
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Nombre del control de usuario
        /// </summary>
        public string ControlName { get; set; }
        /// <summary>
        /// Clase del tipo de acción
        /// </summary>
        public RuleActionTypeClass Class { get; set; }
    }
}
