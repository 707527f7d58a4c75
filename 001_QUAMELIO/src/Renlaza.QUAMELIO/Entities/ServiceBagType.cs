namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Tipos de bolsas de los servicios.
    /// </summary>
    public enum ServiceBagType
    {
    }
}
