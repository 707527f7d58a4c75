namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Tipos de eventos.
    /// </summary>
    public enum EventType
    {
    }
}
