using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Modules;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Clase de acciones del modulo web de agility
    /// </summary>
    public class WebServiceAction : ASMS.Modules.WebServiceAction
    {
    }
}
