namespace Renlaza.ASS.Modules
{
    using ASMS.Entities;

    /// <summary>
    /// Clase que se encarga de enviar datos a un servicio Web para las acciones automáticas ejecutadas desde Base de Conocimiento
    /// </summary>
    public class WebServiceAction : ASMS.Modules.WebServiceAction
    {
        #region Constructor

        /// <summary>
        /// Initialize an instance of class Renlaza.ASS.Modules.WebServiceAction.
        /// </summary>
        public WebServiceAction() : base()
        {   
        }

        #endregion
    }
}
