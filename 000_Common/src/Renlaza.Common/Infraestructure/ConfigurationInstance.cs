using System.Collections.Generic;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Infraestructure
{
    /// <summary>
    /// Instancia de la aplicacion de configuracion, que administra varias aplicaciones.
    /// </summary>
    public class ConfigurationInstance : ApplicationInstance
    {
        /// <summary>
        /// Aplicaciones administradas
        /// </summary>
        public IEnumerable<ApplicationCode> Applications { get; set; }
    }
}
