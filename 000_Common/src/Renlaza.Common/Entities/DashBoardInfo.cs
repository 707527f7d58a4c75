namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Tablero del gestor de contenidos
    /// </summary>
    public class DashBoardInfo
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
        /// Indica si esta activo
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Frecuencia de actualizacion
        /// </summary>
        public int Frecuency { get; set; }

        /// <summary>
        /// Definicion del tablero
        /// </summary>
        public string Definition { get; set; }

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
