namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipos de interfaz de datos.
    /// </summary>
    public enum InterfaceType
    {
        /// <summary>
        /// Formulario.
        /// </summary>
        Form = 1,

        /// <summary>
        /// Búsqueda.
        /// </summary>
        Search = 2,

        /// <summary>
        /// Reemplazo de valores.
        /// </summary>
        Replace = 3
    }
}
