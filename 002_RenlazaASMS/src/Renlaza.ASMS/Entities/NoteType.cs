namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipos de notas del histórico de los elementos.
    /// </summary>
    public enum NoteType
    {
        /// <summary>
        /// Nota ingresada por un usuario.
        /// </summary>
        Note = 1,

        /// <summary>
        /// Creación del elemento.
        /// </summary>
        Creation = 2,

        /// <summary>
        /// Creación del elemento (mismo valor que <see cref="Creation"/>).
        /// </summary>
        Created = 2,

        /// <summary>
        /// Modificación del elemento.
        /// </summary>
        Modified = 3,

        /// <summary>
        /// Edición del elemento.
        /// </summary>
        Edition = 4,

        /// <summary>
        /// Cierre del elemento.
        /// </summary>
        Closed = 5,

        /// <summary>
        /// Reversión de cambios.
        /// </summary>
        RollBack = 6,

        /// <summary>
        /// Mensaje interno.
        /// </summary>
        InternalMessage = 7,

        /// <summary>
        /// Línea base.
        /// </summary>
        Baseline = 8,

        /// <summary>
        /// Línea base (mismo valor que <see cref="Baseline"/>).
        /// </summary>
        BaseLine = 8,

        /// <summary>
        /// Configuración de seguimiento.
        /// </summary>
        TrackingConfiguration = 9,

        /// <summary>
        /// Cambio del item.
        /// </summary>
        ItemChange = 10,

        /// <summary>
        /// Cambio de tipo del item.
        /// </summary>
        ItemChangeType = 11,

        /// <summary>
        /// Activo agregado al item.
        /// </summary>
        ItemCIAdd = 12
    }
}
