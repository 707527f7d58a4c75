namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Operador de una condicion de regla (identificador del operador)
    /// </summary>
    public enum SearchConditionValue
    {
        Equals = 1,
        NotEquals = 2,
        Greater = 3,
        GreaterEquals = 4,
        Less = 5,
        LessEquals = 6,
        Like = 7,
        Changed = 8,
        LocationInside = 9,
        LocationOutside = 10
    }
}
