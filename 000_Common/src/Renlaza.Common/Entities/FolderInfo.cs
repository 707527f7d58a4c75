namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Carpeta del gestor de contenidos
    /// </summary>
    public class FolderInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Carpeta padre (null: carpeta raiz)
        /// </summary>
        public int? ParentId { get; set; }

        /// <summary>
        /// Aplicacion de la carpeta
        /// </summary>
        public ApplicationCode Application { get; set; }
    }
}
