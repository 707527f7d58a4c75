namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Propiedades por las que se agrupan los conteos de items.
    /// </summary>
    public enum GroupingProperty
    {
        /// <summary>
        /// Empresa.
        /// </summary>
        Company = 1,

        /// <summary>
        /// Cliente.
        /// </summary>
        Customer = 2,

        /// <summary>
        /// Responsable.
        /// </summary>
        Responsible = 3,

        /// <summary>
        /// Especialista asignado.
        /// </summary>
        AssignedTo = 4,

        /// <summary>
        /// Elemento de configuración (activo).
        /// </summary>
        ConfigurationItem = 5,

        /// <summary>
        /// Elemento de configuración (mismo valor que <see cref="ConfigurationItem"/>).
        /// </summary>
        Ci = 5,

        /// <summary>
        /// Estado.
        /// </summary>
        State = 6,

        /// <summary>
        /// Estado (mismo valor que <see cref="State"/>).
        /// </summary>
        state = 6,

        /// <summary>
        /// Autor.
        /// </summary>
        Author = 7
    }
}
