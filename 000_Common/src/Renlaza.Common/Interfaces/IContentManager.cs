using Renlaza.Common.Entities;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Gestor de contenidos (carpetas)
    /// </summary>
    public interface IContentManager
    {
        /// <summary>
        /// Busca carpetas.
        /// </summary>
        /// <param name="search">Busqueda</param>
        /// <returns>Carpetas encontradas</returns>
        SearchResult<FolderInfo> SearchFolder(SearchExpression<FolderInfo> search);
    }
}
