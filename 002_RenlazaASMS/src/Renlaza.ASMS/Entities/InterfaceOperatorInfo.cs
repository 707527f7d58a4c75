using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Operator entry. Id, Value and Name are plain settable data with no checks.
    /// </summary>
    [Serializable]
    public class InterfaceOperatorInfo
    {
        /// <summary>
        /// Codigo
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Valor
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Nombre
        /// </summary>
        public string Name { get; set; }
    }
}
