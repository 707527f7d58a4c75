/*
 * Business rules for reports that pass storage work to a lazily resolved report module and folder
 * lookups to a content manager. Listing and searching return slim ReportInfo copies ordered by
 * Name descending with PageSize 0. Add reads the incoming FolderId as an application code and puts
 * the report in that application's first root folder. Update copies only a few fields onto the
 * stored record instead of saving the caller's object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;
using Renlaza.ASMS.Exceptions;
using SortDirectionCode = Renlaza.ASMS.Entities.SortDirectionCode;

namespace Renlaza.ASMS.Business.Rules
{
    public class Reports : IReports
    {
        private readonly Lazy<IReport> lazyModuleReport;
        private Lazy<IContentManager> lazyModuleContent;

        private IReport moduleReport { get { return lazyModuleReport.Value; } }
        private IContentManager moduleContent { get { return lazyModuleContent.Value; } }

        public Reports(Lazy<IReport> _lazyModuleReport, Lazy<IContentManager> _lazyModuleContent)
        {
            lazyModuleReport = _lazyModuleReport;
            lazyModuleContent = _lazyModuleContent;
        }

        [ExceptionCallHandler]
        public ReportInfo GetObject(int id)
        {
            return moduleReport.Get(id);
        }

        [ExceptionCallHandler]
        public void Update(ReportInfo item)
        {
            // The stored record is loaded first and only Name, Description and Report are copied
            // onto it, so stored fields such as FolderId and Order keep their values; an unknown
            // id makes this a no-op.
            var report = moduleReport.Get(item.Id);

            if (report != null)
            {
                report.Name = item.Name;
                report.Description = item.Description;
                report.Report = item.Report;

                moduleReport.Update(report);
            }
        }

        public void Add(ReportInfo item)
        {
            // On input FolderId carries an application code, not a folder id; for example FolderId
            // 3 is read as (ApplicationCode)3 and is then replaced by a real folder id below.
            ApplicationCode app = (ApplicationCode)item.FolderId;

            List<int> folders = GetFolders(app);

            // When the application has no root folder, nothing is created and no error is raised.
            if (folders.Count > 0)
            {
                // GetFolders sorts by Id ascending, so the root folder with the lowest id receives
                // the report, and Order is reset to 0.
                item.FolderId = folders[0];
                item.Order = 0;

                moduleReport.Create(item);
            }
        }

        public void Delete(int id)
        {
            moduleReport.Delete(id);
        }

        [ExceptionCallHandler]
        public List<ReportInfo> List()
        {
            var search = GetSearch(null);

            // Results keep only Id, Name and FolderId; Description and Report are left unset.
            return moduleReport.Search(search).Data
                .Select(x => new ReportInfo
                {
                    Id = x.Id,
                    Name = x.Name,
                    FolderId = x.FolderId
                }).ToList();
        }
            
        [ExceptionCallHandler]
        public List<ReportInfo> List(ApplicationCode app)
        {
            // Uses the same PageSize, column and direction as GetSearch, but this projection also
            // keeps Description.
            PaginationInfo pagination = new PaginationInfo
            {
                PageSize = 0,
                ColumnOrder = "Name",
                SortDirection = SortDirectionCode.Desc
            };

            return moduleReport.ListByApplication(app, pagination).Data
                .Select(x => new ReportInfo
                {
                    Id = x.Id,
                    Name = x.Name,
                    Description = x.Description,
                    FolderId = x.FolderId
                }).ToList();
        }

        [ExceptionCallHandler]
        public List<ReportInfo> Search(string filter)
        {
            var search = GetSearch(filter);

            return moduleReport.Search(search).Data
                .Select(x => new ReportInfo
                {
                    Id = x.Id,
                    Name = x.Name,
                    FolderId = x.FolderId
                }).ToList();
        }

        /// <summary>
        /// obtiene un buscador con un filtro dado
        /// </summary>
        /// <param name="text">letra que debe lista el elemento</param>
        /// <returns>retorna un buscador con filtro de caracter, con alfabetico asscendente</returns>
        private SearchExpression<ReportInfo> GetSearch(string text)
        {
            SearchExpression<ReportInfo> search = new SearchExpression<ReportInfo>();
            search.PageSize = 0;
            search.ColumnOrder = "Name";
            search.SortDirection = SortDirectionCode.Desc;

            // A null or blank filter matches every report; otherwise the match is a
            // case-insensitive substring test on Name, e.g. " inv " becomes "INV" and matches
            // "Invoices".
            if (!string.IsNullOrWhiteSpace(text))
            {
                text = text.Trim().ToUpper();
                search.Expression = x => x.Name.ToUpper().Contains(text);
            }
            else
            {
                search.Expression = x => true;
            }
            return search;
        }

        /// <summary>
        /// Returns the ids of the application's root folders (those with no ParentId) in ascending
        /// Id order; a null app gives an empty list.
        /// </summary>
        private List<int> GetFolders(ApplicationCode? app)
        {
            List<int> result = new List<int>();

            if (app.HasValue)
            {
                SearchExpression<FolderInfo> search = new SearchExpression<FolderInfo>
                {
                    PageSize = 0,
                    ColumnOrder = "Id",
                    SortDirection = SortDirectionCode.Asc,
                    Expression = x => x.Application == app.Value && !x.ParentId.HasValue
                };

                result = moduleContent.SearchFolder(search).Data.Select(x => x.Id).ToList();
            }
            return result;
        }
    }
}    
