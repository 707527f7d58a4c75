namespace Renlaza.Common.Infraestructure
{
    /// <summary>
    /// Contexto global de la aplicacion en ejecucion.
    /// </summary>
    public static class ApplicationContext
    {
        /// <summary>
        /// Instancia de la aplicacion en ejecucion (contenedor, aplicacion, tenant y sesion).
        /// La asigna el programa que inicia la aplicacion.
        /// </summary>
        public static ApplicationInstance Instance { get; set; }
    }
}
