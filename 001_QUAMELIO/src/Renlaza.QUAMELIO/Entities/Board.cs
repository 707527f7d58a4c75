namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Tableros de conteo de items.
    /// </summary>
    public enum Board
    {
        /// <summary>
        /// Por especialista.
        /// </summary>
        Specialist = 1,

        /// <summary>
        /// Por estado.
        /// </summary>
        State = 2
    }
}
