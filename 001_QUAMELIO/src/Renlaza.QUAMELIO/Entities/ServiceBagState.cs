namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Estados de las bolsas de los servicios.
    /// </summary>
    public enum ServiceBagState
    {
        /// <summary>
        /// Activa.
        /// </summary>
        Active = 1,

        /// <summary>
        /// Anterior.
        /// </summary>
        Before = 2
    }
}
