namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Valores constantes de los artículos.
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// Estado final de los artículos (valor de <c>FinalStatus</c>: indicador de estado final del estado actual).
        /// </summary>
        public static class ArticleStatus
        {
            /// <summary>
            /// Aceptado: artículo vigente, en un estado no final.
            /// </summary>
            public const int Accepted = 0;

            /// <summary>
            /// Publicado: artículo en un estado final.
            /// </summary>
            public const int Published = 1;
        }
    }
}
