namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Identificadores de las vistas predefinidas de los items (las vistas guardadas tienen identificadores positivos).
    /// </summary>
    public static class ViewId
    {
        /// <summary>
        /// Mis items.
        /// </summary>
        public const int My = -1;

        /// <summary>
        /// Items del contexto del usuario.
        /// </summary>
        public const int Context = -2;

        /// <summary>
        /// Mis items cerrados.
        /// </summary>
        public const int My_Closed = -3;
    }
}
