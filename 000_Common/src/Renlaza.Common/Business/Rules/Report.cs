using System;
using System.Linq;
using Renlaza.Common.Data.Access;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Reportes del gestor de contenidos (tabla AFW_REPORTS); cada reporte esta en una carpeta de una aplicacion.
    /// </summary>
    public class Report : IReport
    {
        private readonly Lazy<ReportDAO> lazyModuleReport;
        private readonly Lazy<IContentManager> lazyModuleContent;

        private ReportDAO moduleReport => lazyModuleReport.Value;

        private IContentManager moduleContent => lazyModuleContent.Value;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Report"/>.
        /// </summary>
        /// <param name="_lazyModuleReport">Acceso a los reportes</param>
        /// <param name="_lazyModuleContent">Gestor de contenidos (carpetas)</param>
        public Report(Lazy<ReportDAO> _lazyModuleReport, Lazy<IContentManager> _lazyModuleContent)
        {
            lazyModuleReport = _lazyModuleReport;
            lazyModuleContent = _lazyModuleContent;
        }

        /// <inheritdoc />
        public ReportInfo Get(int id)
        {
            return moduleReport.GetObject(id);
        }

        /// <inheritdoc />
        public SearchResult<ReportInfo> Search(SearchExpression<ReportInfo> search)
        {
            int count;
            return new SearchResult<ReportInfo> { Data = moduleReport.List(search.Expression, search.ColumnOrder, search.SortDirection, search.StartIndex, search.PageSize, out count) };
        }

        /// <summary>
        /// Lista los reportes de las carpetas de una aplicacion.
        /// </summary>
        /// <param name="application">Aplicacion</param>
        /// <param name="pagination">Paginacion y orden</param>
        /// <returns>Reportes</returns>
        public SearchResult<ReportInfo> ListByApplication(ApplicationCode application, PaginationInfo pagination)
        {
            var folders = moduleContent.SearchFolder(new SearchExpression<FolderInfo> { Expression = x => x.Application == application })
                .Data.Select(x => x.Id).ToList();
            int count;
            return new SearchResult<ReportInfo> { Data = moduleReport.List(x => folders.Contains(x.FolderId), pagination.ColumnOrder, pagination.SortDirection, pagination.StartIndex, pagination.PageSize, out count) };
        }

        /// <inheritdoc />
        public ReportInfo Create(ReportInfo item)
        {
            moduleReport.Add(item);
            return item;
        }

        /// <inheritdoc />
        public ReportInfo Update(ReportInfo item)
        {
            moduleReport.Update(item);
            return item;
        }

        /// <inheritdoc />
        public void Delete(int id)
        {
            moduleReport.Delete(id);
        }
    }
}
