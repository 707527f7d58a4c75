namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Tipos de bolsas de los servicios: la unidad en que se mide lo que la bolsa ofrece
    /// (cada unidad corresponde a un valor de <see cref="ServiceAccountingInfo"/>).
    /// </summary>
    public enum ServiceBagType
    {
        /// <summary>
        /// Número de casos (Count).
        /// </summary>
        Cases = 1,

        /// <summary>
        /// Esfuerzo (Effort).
        /// </summary>
        Effort = 2,

        /// <summary>
        /// Costo (Cost).
        /// </summary>
        Cost = 3,

        /// <summary>
        /// Precio (Price).
        /// </summary>
        Price = 4
    }
}
