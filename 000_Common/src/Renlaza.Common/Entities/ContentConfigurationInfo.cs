namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Configuracion del gestor de contenidos (archivos)
    /// </summary>
    public class ContentConfigurationInfo
    {
        /// <summary>
        /// Carpeta (ruta absoluta) donde se guarda el contenido de los archivos; sin carpeta el contenido se guarda
        /// en la base de datos
        /// </summary>
        public string Path { get; set; }
    }
}
