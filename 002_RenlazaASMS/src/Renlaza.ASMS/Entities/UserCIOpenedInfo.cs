namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos de informacion abierta de un usuario y un elemento de configuracion
    /// </summary>
    public class UserCIOpenedInfo:UserCIInfo
    {
        public UserCIOpenedInfo()
        {
        }

        public UserCIOpenedInfo(UserCIInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
