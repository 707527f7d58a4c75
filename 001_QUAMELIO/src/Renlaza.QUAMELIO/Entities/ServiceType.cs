namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Tipos de servicios del catálogo.
    /// </summary>
    public enum ServiceType
    {
        /// <summary>
        /// Servicio de negocio (lo ven los clientes).
        /// </summary>
        Business = 1,

        /// <summary>
        /// Servicio técnico (soporta a los de negocio).
        /// </summary>
        Technical = 2
    }
}
