namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Consolas de la aplicación (cada una tiene su propia interfaz y marca).
    /// </summary>
    public enum RenlazaConsoleType
    {
        /// <summary>
        /// Consola de especialistas.
        /// </summary>
        Specialist = 1,

        /// <summary>
        /// Consola de usuarios (autoservicio).
        /// </summary>
        User = 2
    }
}
