namespace Renlaza.CMDB.Modules
{
    /// <summary>
    /// Modelo de acción web service
    /// </summary>
    public class WebServiceAction : Renlaza.ASMS.Modules.WebServiceAction
    {
    }
}
