namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipos de reglas.
    /// </summary>
    public enum RuleType
    {
        /// <summary>
        /// Regla definida por condiciones.
        /// </summary>
        Condition = 1,

        /// <summary>
        /// Regla definida por código.
        /// </summary>
        Code = 2
    }
}
