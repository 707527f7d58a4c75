namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clases de los tipos de acciones de las reglas.
    /// </summary>
    public enum RuleActionTypeClass
    {
    }
}
