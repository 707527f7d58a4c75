namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Comportamientos de los tipos de relación.
    /// </summary>
    public enum BehaviorType
    {
    }
}
