namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Modos de las listas de eventos.
    /// </summary>
    public enum ListViewMode
    {
        /// <summary>
        /// Mis eventos.
        /// </summary>
        Mine = 1,

        /// <summary>
        /// Eventos de mis grupos.
        /// </summary>
        Group = 2,

        /// <summary>
        /// Eventos de los ambientes (todos).
        /// </summary>
        Environments = 3
    }
}
