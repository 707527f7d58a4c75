namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Aprovisionamiento de la aplicación.
    /// </summary>
    public interface IProvisioning
    {
    }
}
