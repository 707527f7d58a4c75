using Renlaza.Common.Entities;

namespace Renlaza.Common.Infraestructure
{
    /// <summary>
    /// Datos de una aplicacion en ejecucion.
    /// </summary>
    public class ApplicationInstance
    {
        /// <summary>
        /// Contenedor de la aplicacion; las fabricas de cada producto se registran en el.
        /// </summary>
        public IUnityContainer ApplicationContainer { get; set; }

        /// <summary>
        /// Codigo de la aplicacion
        /// </summary>
        public ApplicationCode AppCode { get; set; }

        /// <summary>
        /// Tiempo de expiracion de la sesion (minutos)
        /// </summary>
        public int SessionTimeOut { get; set; }

        /// <summary>
        /// Identificador del tenant
        /// </summary>
        public string TenantId { get; set; }
    }
}
