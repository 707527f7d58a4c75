// Stand-in for the WIA COM interface WIA.Item (an item (page/image) of a device). Only named by 002/Renlaza.ASMS/Interfaces/ICommonDialog.cs; no members are called and no device is reached.
namespace WIA
{
    /// <summary>
    /// Elemento de un dispositivo WIA (una pagina o imagen a transferir).
    /// </summary>
    public interface Item
    {
    }
}
