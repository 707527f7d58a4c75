namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Tipo de condicion de una regla
    /// </summary>
    public enum SearchConditionType
    {
        /// <summary>
        /// Compara un campo con un valor
        /// </summary>
        Value,
        /// <summary>
        /// Compara un campo con otro campo
        /// </summary>
        Field,
        /// <summary>
        /// Compara un campo con una constante
        /// </summary>
        Constant,
        /// <summary>
        /// Evalua si un campo cambio
        /// </summary>
        Change
    }
}
