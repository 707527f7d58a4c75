using Renlaza.Common.Entities;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Tableros del gestor de contenidos
    /// </summary>
    public interface IDashboard
    {
        /// <summary>
        /// Obtiene un tablero.
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <returns>Tablero</returns>
        DashBoardInfo GetBoard(int id);

        /// <summary>
        /// Busca tableros.
        /// </summary>
        /// <param name="search">Busqueda</param>
        /// <returns>Tableros encontrados</returns>
        SearchResult<DashBoardInfo> SearchBoard(SearchExpression<DashBoardInfo> search);

        /// <summary>
        /// Crea un tablero.
        /// </summary>
        /// <param name="item">Tablero</param>
        /// <returns>Tablero creado</returns>
        DashBoardInfo CreateBoard(DashBoardInfo item);

        /// <summary>
        /// Actualiza un tablero.
        /// </summary>
        /// <param name="item">Tablero</param>
        /// <returns>Tablero actualizado</returns>
        DashBoardInfo UpdateBoard(DashBoardInfo item);

        /// <summary>
        /// Elimina un tablero.
        /// </summary>
        /// <param name="id">Identificador</param>
        void DeleteBoard(int id);
    }
}
