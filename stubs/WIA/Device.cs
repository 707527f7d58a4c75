// Stand-in for the WIA COM interface WIA.Device (the scanner device). Only named by 002/Renlaza.ASMS/Interfaces/ICommonDialog.cs; no members are called and no device is reached.
namespace WIA
{
    /// <summary>
    /// Dispositivo WIA (escaner).
    /// </summary>
    public interface Device
    {
    }
}
