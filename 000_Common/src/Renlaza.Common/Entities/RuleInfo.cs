namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Regla del motor de reglas
    /// </summary>
    public class RuleInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Tipo de regla; agrupa las reglas que se evaluan juntas
        /// </summary>
        public string RuleType { get; set; }

        /// <summary>
        /// Contexto (tipo de objeto) que evalua la regla (<see cref="Renlaza.Common.Util.RuleContext"/>)
        /// </summary>
        public int RuleContextId { get; set; }

        /// <summary>
        /// Proyecto
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Orden de evaluacion
        /// </summary>
        public int? Order { get; set; }

        /// <summary>
        /// Indica si esta activa
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Condicion
        /// </summary>
        public RuleDefinitionInfo Definition { get; set; }
    }
}
