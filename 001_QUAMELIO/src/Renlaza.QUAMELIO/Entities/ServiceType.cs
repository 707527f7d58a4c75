namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Tipos de servicios.
    /// </summary>
    public enum ServiceType
    {
    }
}
