using System;
namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Pairs an operator code with the field type it applies to.
    /// </summary>
    [Serializable]
    public class InterfaceTypeOperatorInfo
    {
        /// <summary>
        /// Código del operador
        /// </summary>
        public int OperatorId { get; set; }
        /// <summary>
        /// Tipo de campo
        /// </summary>
        public FieldType Type { get; set; }
    }
}
