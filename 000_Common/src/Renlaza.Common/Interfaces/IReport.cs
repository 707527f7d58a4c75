using Renlaza.Common.Entities;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Reportes del gestor de contenidos
    /// </summary>
    public interface IReport
    {
        /// <summary>
        /// Obtiene un reporte.
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <returns>Reporte</returns>
        ReportInfo Get(int id);

        /// <summary>
        /// Busca reportes.
        /// </summary>
        /// <param name="search">Busqueda</param>
        /// <returns>Reportes encontrados</returns>
        SearchResult<ReportInfo> Search(SearchExpression<ReportInfo> search);

        /// <summary>
        /// Lista los reportes de una aplicacion.
        /// </summary>
        /// <param name="application">Aplicacion</param>
        /// <param name="pagination">Paginacion y orden</param>
        /// <returns>Reportes</returns>
        SearchResult<ReportInfo> ListByApplication(ApplicationCode application, PaginationInfo pagination);

        /// <summary>
        /// Crea un reporte.
        /// </summary>
        /// <param name="item">Reporte</param>
        /// <returns>Reporte creado</returns>
        ReportInfo Create(ReportInfo item);

        /// <summary>
        /// Actualiza un reporte.
        /// </summary>
        /// <param name="item">Reporte</param>
        /// <returns>Reporte actualizado</returns>
        ReportInfo Update(ReportInfo item);

        /// <summary>
        /// Elimina un reporte.
        /// </summary>
        /// <param name="id">Identificador</param>
        void Delete(int id);
    }
}
