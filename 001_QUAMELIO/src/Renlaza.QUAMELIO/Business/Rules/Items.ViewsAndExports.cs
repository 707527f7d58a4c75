/*
 * Builds item lists for saved views and searches, and writes item lists to XLSX workbooks. Each
 * view method first asks GetViewFilter for the view's filter string. Because that call takes the
 * access level, group and repository by ref, it may change them. The method may then AND in a
 * filter built from search conditions and send the query to a data module chosen by the resulting
 * repository. The export methods work out the access level and current user, then ExportBase loads
 * items through moduleDWLast.ListBase and attaches per-item field data when a type is given.
 * Export then writes fixed and type-specific columns into a workbook and copies it to the caller's
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using System.IO;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Reglas del negocio para la gestion de items.
    /// </summary>
    public partial class Items : IItems, ASMS.Interfaces.IEvaluable, ASMS.Interfaces.IApprovable, ASMS.Interfaces.IRelationable, ASMS.Interfaces.IHistoriable
    {
        #region Métodos públicos

        /// <summary>
        /// View by id with a single optional project and type. Unlike the list-based overloads, the
        /// starting access level comes from Generic.GetAccessLevel(type) instead of Full. No search
        /// conditions are merged, and the trailing true passed to List matches the list-based
        /// ViewIntermediate.
        /// </summary>
        public List<ItemInfo> ViewIntermediate(int viewId, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            List<ItemInfo> lstResult = new List<ItemInfo>();
            AccessLevel level = Generic.GetAccessLevel(type);
            int? userId = Generic.GetCurrentUser();
            int? groupId = null;

            // This must run before the switch: level, groupId and repository are passed by ref, so
            // the view can redirect the query to a different repository than the caller asked for.
            // Whatever GetViewFilter leaves in them is what reaches List.
            var filter = GetViewFilter(viewId, ref level, ref groupId, ref repository);

            // Opened reads from moduleOpened, while Closed and All share moduleDWLast. A
            // repository value outside these three matches no case and returns the empty list
            // created above.
            switch (repository)
            {
                case RepositoryType.Opened:
                    {
                        lstResult = moduleOpened.List(null, filter, projectId, type, null, null, null, userId, groupId, level, repository, pageinfo, true).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
                case RepositoryType.Closed:
                case RepositoryType.All:
                    {
                        lstResult = moduleDWLast.List(null, filter, projectId, type, null, null, null, userId, groupId, level, repository, pageinfo, true).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
            }

            return lstResult;
        }

        /// <summary>
        /// Retorna una lista de items dependiendo de un filtro de busqueda.
        /// </summary>
        [ExceptionCallHandler(PolicyType.Admin)]
        public List<ItemInfo> View(int viewId, List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {

            // The level starts at Full whatever types holds, so only GetViewFilter can lower it.
            List<ItemInfo> lstResult = new List<ItemInfo>();
            AccessLevel level = AccessLevel.Full;
            int? userId = Generic.GetCurrentUser();
            int? groupId = null;

            var filter = GetViewFilter(viewId, ref level, ref groupId, ref repository);


            // Converts the caller's conditions into a filter string. A null, empty or whitespace
            // result leaves the view filter exactly as GetViewFilter returned it.
            var filterSearch = SearchCondition.GetFilterQueryList(lstItem);

            // Both parts are combined with &&. For example, view filter "A" and search filter "B"
            // give "A && B", while an empty view filter gives just "B".
            if (!string.IsNullOrWhiteSpace(filterSearch))
                filter = string.IsNullOrWhiteSpace(filter) ? filterSearch : $"{filter} && {filterSearch}";

            // Unlike ViewBasic and ViewIntermediate, each repository value has its own Info
            // module, so Closed and All do not share a source here.
            switch (repository)
            {
                case RepositoryType.Opened:
                    {
                        // The first argument is null, so no free text is applied; the overload
                        // that takes text passes it in this slot.
                        lstResult = this.moduleOpenedInfo.List(null, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
                case RepositoryType.All:
                    {
                        lstResult = this.moduleAllInfo.List(null, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
                case RepositoryType.Closed:
                    {
                        lstResult = this.moduleClosedInfo.List(null, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
            }

            return lstResult;
        }

        /// <summary>
        /// Retorna una lista de items dependiendo de un filtro de busqueda.
        /// </summary>
        [ExceptionCallHandler(PolicyType.Admin)]
        public List<ItemInfo> View(int viewId, List<SearchCondition> lstCond, string text = null, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {

            // Same flow as the overload above, except that text is forwarded as the first argument
            // of List in every branch.
            List<ItemInfo> lstResult = new List<ItemInfo>();
            AccessLevel level = AccessLevel.Full;
            int? userId = Generic.GetCurrentUser();
            int? groupId = null;


            var filter = GetViewFilter(viewId, ref level, ref groupId, ref repository);


            var filterSearch = SearchCondition.GetFilterQueryList(lstCond);

            if (!string.IsNullOrWhiteSpace(filterSearch))
                filter = string.IsNullOrWhiteSpace(filter) ? filterSearch : $"{filter} && {filterSearch}";

            switch (repository)
            {
                case RepositoryType.Opened:
                    {
                        // Free text goes to the module together with the combined filter, so both
                        // narrow the result.
                        lstResult = this.moduleOpenedInfo.List(text, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
                case RepositoryType.All:
                    {
                        lstResult = this.moduleAllInfo.List(text, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
                case RepositoryType.Closed:
                    {
                        lstResult = this.moduleClosedInfo.List(text, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
            }

            return lstResult;
        }

        /// <summary>
        /// Retorna una lista de items dependiendo de un filtro de busqueda.
        /// </summary>
        [ExceptionCallHandler(PolicyType.Admin)]
        public List<ItemInfo> ViewBasic(int viewId, List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {

            // Same filter building as View, but it queries moduleOpened or moduleDWLast instead of
            // the per-repository Info modules. It also calls List without the trailing true that
            // ViewIntermediate passes.
            List<ItemInfo> lstResult = new List<ItemInfo>();
            AccessLevel level = AccessLevel.Full;
            int? userId = Generic.GetCurrentUser();
            int? groupId = null;

            var filter = GetViewFilter(viewId, ref level, ref groupId, ref repository);


            var filterSearch = SearchCondition.GetFilterQueryList(lstItem);

            if (!string.IsNullOrWhiteSpace(filterSearch))
                filter = string.IsNullOrWhiteSpace(filter) ? filterSearch : $"{filter} && {filterSearch}";

            switch (repository)
            {
                case RepositoryType.Opened:
                    {
                        lstResult = moduleOpened.List(null, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
                case RepositoryType.Closed:
                case RepositoryType.All:
                    {
                        lstResult = moduleDWLast.List(null, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
            }

            return lstResult;
        }


        /// <summary>
        /// Identical to the list-based ViewBasic except for the trailing true passed to List in
        /// both branches.
        /// </summary>
        public List<ItemInfo> ViewIntermediate(int viewId, List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {

            List<ItemInfo> lstResult = new List<ItemInfo>();
            AccessLevel level = AccessLevel.Full;
            int? userId = Generic.GetCurrentUser();
            int? groupId = null;

            var filter = GetViewFilter(viewId, ref level, ref groupId, ref repository);


            var filterSearch = SearchCondition.GetFilterQueryList(lstItem);

            if (!string.IsNullOrWhiteSpace(filterSearch))
                filter = string.IsNullOrWhiteSpace(filter) ? filterSearch : $"{filter} && {filterSearch}";


            switch (repository)
            {
                case RepositoryType.Opened:
                    {
                        // The extra true argument is the only difference from ViewBasic's call for
                        // the opened repository.
                        lstResult = moduleOpened.List(null, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo, true).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
                case RepositoryType.Closed:
                case RepositoryType.All:
                    {
                        lstResult = moduleDWLast.List(null, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo, true).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
            }

            return lstResult;
        }

        /// <summary>
        /// Retorna una lista de items dependiendo de un filtro de busqueda.
        /// </summary>
        [ExceptionCallHandler(PolicyType.Admin)]
        public List<ItemInfo> ViewBasic(int viewId, List<SearchCondition> lstCond, string text = null, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {

            // ViewBasic variant that also forwards free text to moduleOpened or moduleDWLast.
            List<ItemInfo> lstResult = new List<ItemInfo>();
            AccessLevel level = AccessLevel.Full;
            int? userId = Generic.GetCurrentUser();
            int? groupId = null;

            var filter = GetViewFilter(viewId, ref level, ref groupId, ref repository);


            var filterSearch = SearchCondition.GetFilterQueryList(lstCond);

            if (!string.IsNullOrWhiteSpace(filterSearch))
                filter = string.IsNullOrWhiteSpace(filter) ? filterSearch : $"{filter} && {filterSearch}";

            switch (repository)
            {
                case RepositoryType.Opened:
                    {
                        lstResult = moduleOpened.List(text, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
                case RepositoryType.Closed:
                case RepositoryType.All:
                    {
                        lstResult = moduleDWLast.List(text, filter, projectIds, types, null, null, null, userId, groupId, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
                        break;
                    }
            }

            return lstResult;
        }

        /// <summary>
        /// Exporta a archivo excel los datos de todos los items acordes a al categoria.
        /// </summary>
        [ExceptionCallHandler(PolicyType.Admin)]
        public void ListExport(Stream output, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {

            // Exports without a saved view: no filter, no group, and the access level derived from
            // the single type.
            AccessLevel level = Generic.GetAccessLevel(type);

            // Clamps the level, so any value at or above Full is exported as Full. A higher level
            // from GetAccessLevel is therefore never passed on to ExportBase.
            if (level >= AccessLevel.Full)
                level = AccessLevel.Full;

            int? userId = Generic.GetCurrentUser();

            // Text and filter are both null here, so the export covers every item the level, user,
            // project and type allow.
            this.ExportBase(output, null, null, projectId, type, null, null, null, userId, null, level, repository, pageinfo);
        }

        /// <summary>
        /// Same as ListExport, including the clamp to Full, but forwards the search text to
        /// ExportBase.
        /// </summary>
        public void SearchExport(Stream output, string text, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {

            AccessLevel level = Generic.GetAccessLevel(type);

            if (level >= AccessLevel.Full)
                level = AccessLevel.Full;

            int? userId = Generic.GetCurrentUser();

            ExportBase(output, text, null, projectId, type, null, null, null, userId, null, level, repository, pageinfo);
        }


        /// <summary>
        /// Exports the items of a saved view. The level is not clamped to Full here, unlike
        /// ListExport and SearchExport.
        /// </summary>
        public void ViewExport(Stream output, int? viewId = null, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {

            AccessLevel level = Generic.GetAccessLevel(type);

            int? userId = Generic.GetCurrentUser();

            int? groupId = null;

            // viewId.Value throws InvalidOperationException when viewId is null, so callers must
            // supply a view. GetViewFilter may again change level, groupId and repository before
            // the export reads them.
            var filter = GetViewFilter(viewId.Value, ref level, ref groupId, ref repository);


            ExportBase(output, null, filter, projectId, type, null, null, null, userId, groupId, level, repository, pageinfo);
        }


        /// <summary>
        /// Shared loader for all three exports. It always reads through moduleDWLast.ListBase and
        /// passes the repository along, instead of switching modules the way the view methods do.
        /// </summary>
        private void ExportBase(Stream output, string text, string filter, int? projectId = null, RenlazaType? type = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.Full, RepositoryType repository = RepositoryType.Opened, PageInfo pageinfo = null)
        {

            List<ItemInfo> lstItem = moduleDWLast.ListBase(text, filter, projectId, type, customerId, companyId, ciId, userId, modelId, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();

            // Extra field values are fetched only when a type is given, and all in one call for
            // every loaded item id. Without a type the list is empty, so each item ends up with
            // empty Additionals.
            List<FieldDataInfo> lstValues = type.HasValue ? moduleFields.ListDatabyItems(lstItem.Select(x => x.Id).ToArray(), type.Value, repository) : new List<FieldDataInfo>();


            // FindAll returns a new list for each item with only the rows whose ItemId matches.
            // With n items and m values this scans n × m entries.
            foreach (ItemInfo item in lstItem)
                item.Additionals = lstValues.FindAll(x => x.ItemId == item.Id);

            // The type is passed on so Export can append the columns specific to that type.
            Export(lstItem, output, type);
        }

        private void Export(List<ItemInfo> list, Stream output, RenlazaType? type = null)
        {
            // Base columns present in every export, 36 in all. Type-specific columns are appended
            // after them, so those always come last.
            List<string> lstFields = new List<string>() {

                                    "IdbyProject",
                                    "TypeName",
                                    "Rev",
                                    "OpenedDate",
                                    "ClosedDate",
                                    "Subject",
                                    "ModifiedDate",
                                    "Cost",
                                    "Price",
                                    "Effort",
                                    "ResponsibleName",
                                    "AuthorName",
                                    "ModifierName",
                                    "GroupName",
                                    "ModelName",
                                    "ProjectName",
                                    "ServiceName",
                                    "CategoryName",
                                    "StateName",
                                    "ReasonName",
                                    "ImpactName",
                                    "UrgencyName",
                                    "PriorityName",
                                    "CiName",
                                    "CustomerName",
                                    "CompanyName",
                                    "SlaName",
                                    "UcName",
                                    "OlaName",
                                    "ProviderName",
                                    "UnitName",
                                    "ReceptorName",
                                    "RegistryTypeName",
                                    "CalendarSlaName",
                                    "CalendarOlaName",
                                    "CalendarUcName"
            };
            // Adds type-specific fields. For example, Problem adds 7 fields, giving 43 columns;
            // Project adds 8 dates plus AddInt1, giving 45. A null type or any type not listed
            // adds nothing and keeps the base 36.
            switch (type)
            {
                case RenlazaType.Release:
                    {
                        // Release gets one extra text field.
                        lstFields.Add("AddStr1");

                        break;
                    }
                case RenlazaType.Problem:
                    {

                        lstFields.Add("AddBool1");
                        lstFields.Add("AddBool2");
                        lstFields.Add("AddBool3");
                        lstFields.Add("AddStr2");
                        lstFields.Add("AddStr3");
                        lstFields.Add("AddStr4");
                        lstFields.Add("AddStr5");


                        break;
                    }
                case RenlazaType.Project:
                    {

                        lstFields.Add("AddDate1");
                        lstFields.Add("AddDate2");
                        lstFields.Add("AddDate3");
                        lstFields.Add("AddDate4");
                        lstFields.Add("AddDate5");
                        lstFields.Add("AddDate6");
                        lstFields.Add("AddDate7");
                        lstFields.Add("AddDate8");
                        lstFields.Add("AddInt1");

                        break;
                    }
                // Experiencie and Test each add only AddInt1.
                case RenlazaType.Experiencie:
                    {
                        lstFields.Add("AddInt1");

                        break;
                    }
                case RenlazaType.Test:
                    {
                        lstFields.Add("AddInt1");

                        break;
                    }
            }

            // A fresh workbook with a single worksheet is created for each call, so nothing is
            // carried over between exports.
            var spreadProcessing = new Workbook();
            // Generic.FillWorksheet receives the new worksheet, the items and the field names
            // built above.
            Generic.FillWorksheet(spreadProcessing.Worksheets.Add(), list, lstFields);

            // Serializes to the Open XML .xlsx format.
            IWorkbookFormatProvider formatProvider = new XlsxFormatProvider();

            // The workbook is written to a temporary MemoryStream first and then copied to output.
            // The output stream is neither rewound nor closed here, so the caller still owns it.
            using (MemoryStream tempstream = new MemoryStream())
            {
                formatProvider.Export(spreadProcessing, tempstream);
                // After Export the temporary stream's position is at the end. Without rewinding to
                // 0, CopyTo would copy nothing to output.
                tempstream.Position = 0;
                tempstream.CopyTo(output);
            }
        }

        #endregion
    }
}
