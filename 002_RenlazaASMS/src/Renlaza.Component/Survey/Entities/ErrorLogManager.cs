namespace Renlaza.Component.Survey.Entities
{
    /// <summary>
    /// Administrador del registro de errores de un componente.
    /// </summary>
    public class ErrorLogManager
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ErrorLogManager"/>.
        /// </summary>
        /// <param name="source">Nombre del origen con el que se registran los errores.</param>
        public ErrorLogManager(string source)
        {
            // Source is set only here. The private setter keeps it fixed for the object's life.
            Source = source;
        }

        /// <summary>
        /// Nombre del origen con el que se registran los errores.
        /// </summary>
        public string Source { get; private set; }
    }
}
