namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Configuracion del gestor de contenidos (archivos)
    /// </summary>
    public class ContentConfigurationInfo
    {
    }
}
