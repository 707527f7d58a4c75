namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Tipo del lado derecho de una sentencia de regla
    /// </summary>
    public enum ConditionValueType
    {
        /// <summary>
        /// Valor
        /// </summary>
        Value,
        /// <summary>
        /// Campo
        /// </summary>
        Field
    }
}
