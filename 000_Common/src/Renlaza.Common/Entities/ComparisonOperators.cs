namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Operador de comparacion de una sentencia de regla
    /// </summary>
    public enum ComparisonOperators
    {
        Equals,
        NotEquals,
        GreaterThan,
        GreaterThanOrEqualTo,
        LessThan,
        LessThanOrEqualTo,
        Contains
    }
}
