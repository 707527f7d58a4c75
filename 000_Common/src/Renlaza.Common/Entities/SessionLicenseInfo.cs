namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Sesion que ocupa una licencia
    /// </summary>
    public class SessionLicenseInfo
    {
    }
}
