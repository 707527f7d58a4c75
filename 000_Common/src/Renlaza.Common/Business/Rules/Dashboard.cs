using System;
using Renlaza.Common.Data.Access;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Tableros del gestor de contenidos (tabla AFW_DASHBOARDS); cada tablero esta en una carpeta.
    /// </summary>
    public class Dashboard : IDashboard
    {
        private readonly Lazy<DashBoardDAO> lazyModuleBoard;

        private DashBoardDAO moduleBoard => lazyModuleBoard.Value;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Dashboard"/>.
        /// </summary>
        /// <param name="_lazyModuleBoard">Acceso a los tableros</param>
        public Dashboard(Lazy<DashBoardDAO> _lazyModuleBoard)
        {
            lazyModuleBoard = _lazyModuleBoard;
        }

        /// <inheritdoc />
        public DashBoardInfo GetBoard(int id)
        {
            return moduleBoard.GetObject(id);
        }

        /// <inheritdoc />
        public SearchResult<DashBoardInfo> SearchBoard(SearchExpression<DashBoardInfo> search)
        {
            int count;
            return new SearchResult<DashBoardInfo> { Data = moduleBoard.List(search.Expression, search.ColumnOrder, search.SortDirection, search.StartIndex, search.PageSize, out count) };
        }

        /// <inheritdoc />
        public DashBoardInfo CreateBoard(DashBoardInfo item)
        {
            moduleBoard.Add(item);
            return item;
        }

        /// <inheritdoc />
        public DashBoardInfo UpdateBoard(DashBoardInfo item)
        {
            moduleBoard.Update(item);
            return item;
        }

        /// <inheritdoc />
        public void DeleteBoard(int id)
        {
            moduleBoard.Delete(id);
        }
    }
}
