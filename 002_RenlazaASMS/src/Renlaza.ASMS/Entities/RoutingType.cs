namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipos de elementos que se enrutan.
    /// </summary>
    public enum RoutingType
    {
        /// <summary>
        /// Casos.
        /// </summary>
        Items = 1,

        /// <summary>
        /// Casos (mismo valor que <see cref="Items"/>).
        /// </summary>
        Cases = 1,

        /// <summary>
        /// Artículos de la base de conocimiento.
        /// </summary>
        KnowledgeBaseArticle = 2,

        /// <summary>
        /// Artículos (mismo valor que <see cref="KnowledgeBaseArticle"/>).
        /// </summary>
        Articles = 2,

        /// <summary>
        /// Aprobaciones.
        /// </summary>
        Approvals = 3
    }
}
