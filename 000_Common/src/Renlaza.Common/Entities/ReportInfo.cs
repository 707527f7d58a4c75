namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Reporte del gestor de contenidos
    /// </summary>
    public class ReportInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripcion
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Definicion del reporte
        /// </summary>
        public string Report { get; set; }

        /// <summary>
        /// Carpeta
        /// </summary>
        public int FolderId { get; set; }

        /// <summary>
        /// Orden en la carpeta
        /// </summary>
        public int Order { get; set; }
    }
}
