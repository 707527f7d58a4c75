namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Cuenta (servidor) de correo de salida
    /// </summary>
    public class MailAccountInfo
    {
    }
}
