namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Sentencia (condicion simple) de una regla: Field Operator Value
    /// </summary>
    public class RuleStatementInfo
    {
        /// <summary>
        /// Identificador de la sentencia en la estructura (C + id de la condicion)
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Campo
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// Operador
        /// </summary>
        public ComparisonOperators Operator { get; set; }

        /// <summary>
        /// Valor o campo a comparar
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Tipo del valor
        /// </summary>
        public ConditionValueType ValueType { get; set; }
    }
}
