/*
 * Imports work items from the first worksheet of an XLSX workbook and turns the names in each row
 * into catalog, user, group, company, service and CI identifiers before adding or updating the
 * item. It also lists pending surveys, matching cases and FSC changes for the current user,
 * changes an item's type and moves its stored files, and exports an item's date pairs as calendar
 * appointments. Import reads rows in sheet order. A row with a type is added as a new item, and a
 * row without one is applied as an update to the item from the row just above it. Complete is the
 * shared resolver, and it fills only identifiers that are still null, so values already set on the
 * item are kept.
 */
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using System;
using System.Collections.Generic;
using QUAMELIO_Data = Renlaza.QUAMELIO.Data.Access;
using ASMS = Renlaza.ASMS;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using System.IO;
using Telerik.Windows.Documents.Spreadsheet.Model;
using System.Linq;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Class Items.
    /// </summary>
    /// <seealso cref="Renlaza.QUAMELIO.Interfaces.IItems"/>
    public partial class Items : IItems
    {
        /// <summary>
        /// Import items of excel in system.
        /// </summary>
        /// <param name="input">The stream of the file.</param>
        /// <param name="projectId">The identifier of project.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ThrowsException)]
        public void Import(Stream input, int? projectId = null, RenlazaType? type = null)
        {
            // The XLSX provider parses the whole stream into an in-memory workbook. Only the first
            // worksheet is read, so rows on any other sheet are not imported.
            XlsxFormatProvider provider = new XlsxFormatProvider();
            Workbook workbook = provider.Import(input);
            Worksheet worksheet = workbook.Worksheets[0];

            //Include in list all columns to import
            List<string> columns = new List<string>() {"IdbyProject","TypeName", "Rev", "OpenedDate", "ClosedDate", "Subject","ModifiedDate",
                "Cost", "Price", "Effort","ResponsibleName","AuthorName","ModifierName","GroupName","ModelName","ProjectName",
                "ServiceName","CategoryName","StateName","ReasonName","ImpactName","UrgencyName","PriorityName","CiName","CustomerName",
                "CompanyName","SlaName","UcName","OlaName","ProviderName","UnitName","ReceptorName","RegistryTypeName","CalendarSlaName",
                "CalendarOlaName","CalendarUcName"};

            // The extra columns depend on the registry type. A null type, or a type without a case
            // here, requests only the common list, so additional field columns for it are not
            // asked for.
            switch (type)
            {
                case RenlazaType.Case:
                    columns.Add("AddStr1");
                    break;
                case RenlazaType.Issue:
                    columns.Add("AddBool1");
                    columns.Add("AddBool2");
                    columns.Add("AddBool3");
                    columns.Add("AddStr2");
                    columns.Add("AddStr3");
                    columns.Add("AddStr4");
                    columns.Add("AddStr5");
                    break;
                // Change requests eight date columns. ConvertIcs later reads them as four
                // start/end pairs: building (1–2), testing (3–4), implementation (5–6) and PSO
                // (7–8).
                case RenlazaType.Change:
                    columns.Add("AddDate1");
                    columns.Add("AddDate2");
                    columns.Add("AddDate3");
                    columns.Add("AddDate4");
                    columns.Add("AddDate5");
                    columns.Add("AddDate6");
                    columns.Add("AddDate7");
                    columns.Add("AddDate8");
                    columns.Add("AddInt1");
                    break;
                // Release falls through to Problem, so both request the same single integer
                // column.
                case RenlazaType.Release:
                case RenlazaType.Problem:
                    columns.Add("AddInt1");
                    break;
            }

            // The generic helper builds one ItemInfo per sheet row from the requested column
            // names.
            List<QUAMELIO.Entities.ItemInfo> lstItems = Renlaza.ASMS.Entities.Generic.WorkSheettoList<QUAMELIO.Entities.ItemInfo>(worksheet, columns);

            //List all catalogs
            List<Common.Entities.CatalogCategoryInfo> lstCatalogs = moduleCatalogs.List();
            //Control the last item for types (Issues, Bitacora and Workers)
            QUAMELIO.Entities.ItemInfo lastItem = null;

            // lastItem carries over from one row to the next. For example, the rows "Issue A",
            // blank type, blank type give one Add followed by two Updates, and all three rows use
            // A's Id.
            foreach (var item in lstItems)
            {
                // A type cell of "0" counts as empty. Such a row is handled as a continuation of
                // the row above, not as a new item.
                if (!string.IsNullOrEmpty(item.TypeName) && item.TypeName != "0") //Valid if ib has TypeName in file
                {
                    //Complete info or object item
                    Complete(item, lstCatalogs, projectId, includeCatalogs: true);

                    //Add item
                    Add(item);
                }
                else if (lastItem != null && lastItem.Id != 0)//Workers and Blogs
                {
                    // The continuation row takes the previous row's Id and Type so that Update
                    // targets that item. It also lets Complete look up models, statuses and fields
                    // for the right type. OpenedDate is cleared so the row carries no opening date
                    // of its own.
                    item.Id = lastItem.Id;
                    item.Type = lastItem.Type;
                    item.OpenedDate = null;
                    //Complete info or object item
                    Complete(item, lstCatalogs, projectId, includeCatalogs: true);

                    // These fallbacks run after Complete, so a state name in the row that resolves
                    // takes priority. The previous item's state is kept only when nothing
                    // resolved, and the subject is handled the same way when the cell is empty.
                    if (!item.StateId.HasValue)
                        item.StateId = lastItem.StateId;

                    if (string.IsNullOrEmpty(item.Subject))
                        item.Subject = lastItem.Subject;

                    //Update item
                    Update(item);
                }

                // This is assigned after every row, whether it was added, updated or skipped. A
                // continuation therefore always refers to the row directly above it, and the Id
                // check decides whether that row is a usable target.
                lastItem = item;
            }
        }

        #region Private Methods

        /// <summary>
        /// Complete item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="catalogs">The catalogs.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="includeCatalogs">if set to <c>true</c> [include catalogs].</param>
        private void Complete(QUAMELIO.Entities.ItemInfo item, List<Common.Entities.CatalogCategoryInfo> catalogs, int? projectId = null, bool includeCatalogs = true, bool includeInProject = false)
        {
            //Impact
            if (includeCatalogs && catalogs != null)
            {
                // Each catalog lookup runs only when the Id is still null and a name was given.
                // The impact lookup passes a final false argument that the urgency, priority and
                // registry-type lookups do not.
                if (item.ImpactId == null && !string.IsNullOrEmpty(item.ImpactName))
                    item.ImpactId = moduleCatalogs.GetCatalogId(item.ImpactName, "IMPACT", catalogs, false);
                //Urgency
                if (item.UrgencyId == null && !string.IsNullOrEmpty(item.UrgencyName))
                    item.UrgencyId = moduleCatalogs.GetCatalogId(item.UrgencyName, "URGENCY", catalogs);
                //Priority
                if (item.PriorityId == null && !string.IsNullOrEmpty(item.PriorityName))
                    item.PriorityId = moduleCatalogs.GetCatalogId(item.PriorityName, "PRIORITY", catalogs);
                //RegistryType
                if (item.RegistryTypeId == null && !string.IsNullOrEmpty(item.RegistryTypeName))
                    item.RegistryTypeId = moduleCatalogs.GetCatalogId(item.RegistryTypeName, "REGISTRY_TYPE", catalogs);
            }

            //Additionals
            if (!string.IsNullOrEmpty(item.TypeName) && item.Additionals.Count > 0 && catalogs != null)
            {
                // Field definitions are loaded for the item's type within the given project. Each
                // additional value is matched to its field by Identifier, and a value with no
                // matching field is left unchanged.
                List<FieldInfo> lsaFields = moduleFields.ListbyProject(item.Type, projectId.Value);
                foreach (var additional in item.Additionals)
                {
                    FieldInfo field = lsaFields.Find(x => x.Identifier == additional.Identifier);
                    if (field != null)
                    {
                        additional.FieldId = field.Id;
                        additional.FieldType = field.FieldType;
                        additional.Type = item.Type;
                        // ItemId is copied from item.Id. For a new row this is whatever Id the
                        // item holds before Add. For a continuation row it is the previous item's
                        // Id, set in Import.
                        additional.ItemId = item.Id;
                        // For catalog-backed fields, the text in StringValue is translated to a
                        // catalog id and stored in IntValue.
                        if (field.CatalogId != null)
                            additional.IntValue = moduleCatalogs.GetCatalogId(additional.StringValue, (int)field.CatalogId, catalogs);
                    }
                }
            }

            //Model
            if (item.ModelId == null && !string.IsNullOrEmpty(item.ModelName))
            {
                // The model is resolved before the status because the status lookup needs ModelId.
                // A row with a state name but no resolvable model name leaves StateId null.
                ModelInfo model = moduleModel.GetbyName(item.Type, item.ModelName);
                if (model != null)
                    item.ModelId = model.Id;
            }
            //Status
            if (item.StateId == null && !string.IsNullOrEmpty(item.StateName) && item.ModelId != null)
            {
                // The status is searched within the resolved model and the item's type, so the
                // same state name can give different ids for different models.
                StatusInfo statusInfo = this.moduleStatus.GetbyModelName(item.Type, (int)item.ModelId, item.StateName);
                if (statusInfo != null)
                    item.StateId = statusInfo.Id;
            }
            //Responsible
            if (item.ResponsibleId == null && !string.IsNullOrEmpty(item.ResponsibleName) && projectId != null)
            {
                // Find keeps only an exact, case-sensitive name match among the search results. If
                // no specialist in the project matches and includeInProject is set, a specialist
                // outside the project is searched and then added to the project. Import never sets
                // includeInProject, so from Import only names already linked to the project
                // resolve.
                UserInfo responsible = moduleUsers.SearchAllSpecialistbyProject(item.ResponsibleName, projectId.Value).Find(x => x.Name == item.ResponsibleName);
                if (responsible != null)
                    item.ResponsibleId = responsible.Id;
                else if (includeInProject)
                {
                    responsible = moduleUsers.SearchnoProject(item.ResponsibleName, projectId.Value, RenlazaType.Specialist).Find(x => x.Name == item.ResponsibleName);
                    if (responsible != null)
                    {
                        item.ResponsibleId = responsible.Id;
                        moduleUsers.AddProject(responsible.Id, projectId.Value, RenlazaType.Specialist);
                    }
                }
            }
            //Modifier
            if (item.ModifierId == null && !string.IsNullOrEmpty(item.ModifierName) && projectId != null)
            {
                // The modifier is resolved like the responsible: first among the project's
                // specialists, then outside the project, adding that specialist to it, only when
                // includeInProject is set.
                var modifier = moduleUsers.SearchAllSpecialistbyProject(item.ModifierName, projectId.Value).Find(x => x.Name == item.ModifierName);
                if (modifier != null)
                    item.ModifierId = modifier.Id;
                else if (includeInProject)
                {
                    modifier = moduleUsers.SearchnoProject(item.ModifierName, projectId.Value, RenlazaType.Specialist).Find(x => x.Name == item.ModifierName);
                    if (modifier != null)
                    {
                        item.ModifierId = modifier.Id;
                        moduleUsers.AddProject(modifier.Id, projectId.Value, RenlazaType.Specialist);
                    }
                }
            }
            //Customer
            if (item.CustomerId == null && !string.IsNullOrEmpty(item.CustomerName) && projectId != null)
            {
                //Customers
                UserInfo customer = moduleUsers.SearchAllClientbyProject(item.CustomerName, projectId.Value).Find(x => x.Name == item.CustomerName);
                // Customers are searched among the project's clients. The fallback outside the
                // project adds the match to the project with the Customer type.
                if (customer != null)
                    item.CustomerId = customer.Id;
                else if (includeInProject)
                {
                    customer = moduleUsers.SearchnoProject(item.CustomerName, projectId.Value, RenlazaType.Customer).Find(x => x.Name == item.CustomerName);
                    if (customer != null)
                    {
                        item.CustomerId = customer.Id;
                        moduleUsers.AddProject(customer.Id, projectId.Value, RenlazaType.Customer);
                    }
                }
            }
            //Group
            if (item.GroupId == null && !string.IsNullOrEmpty(item.GroupName) && projectId != null)
            {
                // Groups and units share the same group search. Here a group found outside the
                // project is added with the GroupSpecialist type, while the unit branch uses
                // GroupUnit.
                GroupInfo grupo = moduleGroup.SearchAllGroupbyProject(item.GroupName, projectId.Value).Find(x => x.Name == item.GroupName);
                if (grupo != null)
                    item.GroupId = grupo.Id;
                else if (includeInProject)
                {
                    grupo = moduleGroup.SearchnoProject(item.GroupName, projectId.Value, RenlazaType.GroupSpecialist).Find(x => x.Name == item.GroupName);
                    if (grupo != null)
                    {
                        item.GroupId = grupo.Id;
                        moduleGroup.AddProject(grupo.Id, projectId.Value, RenlazaType.GroupSpecialist);
                    }
                }
            }
            //Service
            if (item.ServiceId == null && !string.IsNullOrEmpty(item.ServiceName) && projectId != null)
            {
                // Services are searched by name, project and item type, with no fallback outside
                // the project.
                Entities.ServiceInfo service = moduleService.Search(item.ServiceName, projectId.Value, item.Type).Find(x => x.Name == item.ServiceName);
                if (service != null)
                    item.ServiceId = service.Id;
            }
            //Category
            if (item.CategoryId == null && !string.IsNullOrEmpty(item.CategoryName) && projectId != null)
            {
                // Categories are listed in full for the project and registry type, then filtered
                // here by exact name.
                Entities.CategoryInfo category = moduleCategory.ListbyProjectandRegistry(projectId.Value, item.Type).Find(x => x.Name == item.CategoryName);
                if (category != null)
                    item.CategoryId = category.Id;
            }
            if (item.CompanyId == null && !string.IsNullOrEmpty(item.CompanyName) && projectId != null)
            {
                //Company
                CompanyInfo company = moduleCompanies.ListAllCompanybyProject(projectId.Value).Find(x => x.Name == item.CompanyName);
                if (company != null)
                    item.CompanyId = company.Id;
                else if (includeInProject)
                {
                    company = moduleCompanies.SearchnoProject(item.CompanyName, projectId.Value, RenlazaType.Company).Find(x => x.Name == item.CompanyName);
                    if (company != null)
                    {
                        item.CompanyId = company.Id;
                        moduleCompanies.AddProject(company.Id, projectId.Value, RenlazaType.Company);
                    }
                }
            }
            //Provider
            if (item.ProviderId == null && !string.IsNullOrEmpty(item.ProviderName) && projectId != null)
            {
                //Provider
                CompanyInfo provider = moduleCompanies.ListAllProviderbyProject(projectId.Value).Find(x => x.Name == item.ProviderName);
                if (provider != null)
                    item.ProviderId = provider.Id;
                else if (includeInProject)
                {
                    provider = moduleCompanies.SearchnoProject(item.ProviderName, projectId.Value, RenlazaType.Provider).Find(x => x.Name == item.ProviderName);
                    if (provider != null)
                    {
                        item.ProviderId = provider.Id;
                        moduleCompanies.AddProject(provider.Id, projectId.Value, RenlazaType.Provider);
                    }
                }
            }
            //Unit
            if (item.UnitId == null && !string.IsNullOrEmpty(item.UnitName) && projectId != null)
            {
                GroupInfo grupo = moduleGroup.SearchAllGroupbyProject(item.UnitName, projectId.Value).Find(x => x.Name == item.UnitName);
                if (grupo != null)
                    item.UnitId = grupo.Id;
                else if (includeInProject)
                {
                    grupo = moduleGroup.SearchnoProject(item.UnitName, projectId.Value, RenlazaType.GroupUnit).Find(x => x.Name == item.UnitName);
                    if (grupo != null)
                    {
                        item.UnitId = grupo.Id;
                        moduleGroup.AddProject(grupo.Id, projectId.Value, RenlazaType.GroupUnit);
                    }
                }
            }
            //CI
            if (item.CiId == null && !string.IsNullOrEmpty(item.CiName))
            {
                // The CI is looked up by name without a project, so this is the only name-based
                // lookup besides model and status that runs when projectId is null.
                CIInfo ci = moduleCI.GetbyName(RenlazaType.CI, item.CiName);
                if (ci != null)
                    item.CiId = ci.Id;
                else if (includeInProject)
                {
                    ci = moduleCI.SearchnoProject(item.CiName, projectId.Value, RenlazaType.CI).Find(x => x.Name == item.CiName);
                    if (ci != null)
                    {
                        item.CiId = ci.Id;
                        moduleCI.AddProject(ci.Id, projectId.Value);
                    }
                }
            }

            // The responsible defaults to the current user. For example, a row whose responsible
            // name matches no project specialist is assigned to the user running the import.
            if (item.ResponsibleId == null)
                item.ResponsibleId = Renlaza.ASMS.Entities.Generic.GetCurrentUser();

            // ProjectId is overwritten only when a project is given. Otherwise the item keeps
            // whatever ProjectId it already had.
            if (projectId.HasValue)
                item.ProjectId = projectId.Value;
        }
        #endregion


        /// <summary>
        /// List of user's pending Survey.
        /// </summary>
        /// <param name="type">The type of the item on which should filter.</param>
        /// <returns>The list.</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ThrowsException)]
        public List<QUAMELIO.Entities.ItemInfo> ListPendSurvey(int? projectId, RenlazaType? type)
        {
            // The current user's pending surveys are fetched, optionally filtered by project and
            // type, and each result is cast to the QUAMELIO item type.
            var userId = Renlaza.ASMS.Entities.Generic.GetCurrentUser();
            return this.moduleOpenedInfo.ListPendSurvey(userId, projectId, type).Select(x => (Renlaza.QUAMELIO.Entities.ItemInfo)x).ToList();
        }

        /// <summary>
        /// The type change is saved through Update before any files are moved, and the files are
        /// listed under the type the item had on entry.
        /// </summary>
        public bool ConvertItem(QUAMELIO.Entities.ItemInfo item, RenlazaType newType)
        {
            bool result = true;
            bool resultFiles = true;
            RenlazaType oldType = item.Type;
            if (item.Type != newType)
            {
                item.Type = newType;
                item.ModifiedDate = DateTime.Now;

                this.Update(item);
            }

            // At this point item.Type equals newType on every path, so the file step runs even
            // when the type did not change. In that case oldType also equals newType.
            if (item.Type.Equals(newType))
            {
                List<Common.Entities.DocumentInfo> files = moduleFiles.ListFilesInfo(item.Id, oldType);

                // With no files, resultFiles stays true and the method returns without touching
                // the files module again.
                if (files.Count > 0)
                {
                    resultFiles = moduleFiles.UpdateFolderInfoConvertItem(files, item.Id, newType);
                }

                if (!resultFiles)
                {
                    // By the time this is thrown, the item has already been passed to Update with
                    // the new type.
                    throw new ArgumentException("ItemWasChangeButFilesNot");
                }
            }

            return result;
        }

        public int CountCaseMatch(QUAMELIO.Entities.ItemInfo item, RenlazaType type)
        {
            // The count is delegated unchanged to the opened-items module for the given item and
            // type.
            return this.moduleOpenedInfo.CountCaseMatch(item, type);
        }

        public List<QUAMELIO.Entities.ItemInfo> ListCaseMatch(QUAMELIO.Entities.ItemInfo item, RenlazaType type, RepositoryType repository = RepositoryType.M0, PageInfo pageinfo = null)
        {
            // Matching cases are requested at Create access level, from the M0 repository unless
            // another is given, and can be paged.
            return this.moduleOpenedInfo.ListCaseMatch(item, type, AccessLevel.Create, repository, pageinfo).Select(x => (Renlaza.QUAMELIO.Entities.ItemInfo)x).ToList();
        }

        /// <summary>
        /// List all unclosed items.
        /// </summary>
        /// <returns>List of unclosed items or empty.</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ThrowsException)]
        public List<QUAMELIO.Entities.ItemInfo> ListFSC(int? projectId, PageInfo pageinfo = null)
        {
            // The list is fixed to Change items, with no user filter because the user argument is
            // null, optionally limited to a project and paged.
            var userId = Renlaza.ASMS.Entities.Generic.GetCurrentUser();
            return this.moduleOpenedInfo.ListFSC(projectId, RenlazaType.Change, null, null, pageinfo).Select(x => (Renlaza.QUAMELIO.Entities.ItemInfo)x).ToList();
        }

        /// <summary>
        /// List all unclosed items.
        /// </summary>
        /// <param name="startTime">Start time.</param>
        /// <param name="endTime">End time.</param>
        /// <returns>List of unclosed items or empty.</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ThrowsException)]
        public List<QUAMELIO.Entities.ItemInfo> ListFSC(int? projectId, DateTime startTime, DateTime endTime, PageInfo pageinfo = null)
        {
            // This is the same Change list as the overload above, restricted to the given start
            // and end times.
            var userId = Renlaza.ASMS.Entities.Generic.GetCurrentUser();
            return this.moduleOpenedInfo.ListFSC(startTime, endTime, projectId, RenlazaType.Change, null, null, pageinfo).Select(x => (Renlaza.QUAMELIO.Entities.ItemInfo)x).ToList();
        }

        /// <summary>
        /// List all unclosed items by user.
        /// </summary>
        /// <returns>List of unclosed items or empty.</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ThrowsException)]
        public List<QUAMELIO.Entities.ItemInfo> ListFSCbyUser(int? projectId, PageInfo pageinfo = null)
        {
            // The current user's id is passed as the user filter, so only that user's Change items
            // are returned.
            var userId = Renlaza.ASMS.Entities.Generic.GetCurrentUser();
            return this.moduleOpenedInfo.ListFSC(projectId, RenlazaType.Change, userId, null, pageinfo).Select(x => (Renlaza.QUAMELIO.Entities.ItemInfo)x).ToList();
        }

        /// <summary>
        /// List all unclosed items by user.
        /// </summary>
        /// <param name="startTime">Start time.</param>
        /// <param name="endTime">End time.</param>
        /// <returns>List of unclosed items or empty.</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ThrowsException)]
        public List<QUAMELIO.Entities.ItemInfo> ListFSCbyUser(int? projectId, DateTime startTime, DateTime endTime, PageInfo pageinfo = null)
        {
            // This combines the date range with the current-user filter.
            var userId = Renlaza.ASMS.Entities.Generic.GetCurrentUser();
            return this.moduleOpenedInfo.ListFSC(startTime, endTime, projectId, RenlazaType.Change, userId, null, pageinfo).Select(x => (Renlaza.QUAMELIO.Entities.ItemInfo)x).ToList();
        }

        /// <summary>
        /// Has pending task.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="statusId">The status identifier.</param>
        /// <returns>True. if has uncompleted task.</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ThrowsException)]
        public bool HasPendingTask(int itemId, int statusId)
        {
            // The result is true when at least one task for the item is counted as pending under
            // the given status.
            return moduleOpenedInfo.CountPendingTask(itemId, statusId) > 0;
        }

        /// <summary>
        /// Has pending task.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <returns>True. if has uncompleted task.</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ThrowsException)]
        public bool HasPendingTask(int itemId)
        {
            // This is the same check without a status filter. A count of zero returns false.
            return moduleOpenedInfo.CountPendingTask(itemId) > 0;
        }

        /// <summary>
        /// Exports the ics.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <returns>System.String.</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ThrowsException)]
        public string ExportIcs(int itemId)
        {
            // The full item is loaded, its date pairs are converted to appointments, and the list
            // is serialized to calendar text by the shared Appointment helper.
            var item = moduleOpened.GetCompleteObject(itemId);
            return Renlaza.ASMS.Business.Rules.Appointment.ToString(ConvertIcs(item));
        }

        /// <summary>
        /// Converts to appointment.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>List of ASMS.AppointmentInfo.</returns>
        private List<AppointmentInfo> ConvertIcs(QUAMELIO.Entities.ItemInfo item)
        {
            // A null item gives an empty list. Each phase is added only when both its start and
            // end dates are set; for example, AddDate1 set with AddDate2 null produces no building
            // appointment. Subjects have a leading space, so IdbyProject 42 gives " BUILDING
            // CHANGE 42".
            List<AppointmentInfo> appointments = new List<AppointmentInfo>();
            //Building
            if (item != null)
            {
                if (item.AddDate1 != null)
                    if (item.AddDate2 != null)
                        appointments.Add(new AppointmentInfo() { Start = item.AddDate1.Value, End = item.AddDate2.Value, Subject = " BUILDING CHANGE " + item.IdbyProject, Description = item.Subject, Location = item.ProjectName });

                //Testing
                if (item.AddDate3 != null)
                    if (item.AddDate4 != null)
                        appointments.Add(new AppointmentInfo() { Start = item.AddDate3.Value, End = item.AddDate4.Value, Subject = " TESTING CHANGE " + item.IdbyProject, Description = item.Subject, Location = item.ProjectName });

                //Implementation
                if (item.AddDate5 != null)
                    if (item.AddDate6 != null)
                        appointments.Add(new AppointmentInfo() { Start = item.AddDate5.Value, End = item.AddDate6.Value, Subject = " IMPLEMENTATION CHANGE " + item.IdbyProject, Description = item.Subject, Location = item.ProjectName });

                //PSO
                if (item.AddDate7 != null)
                    if (item.AddDate8 != null)
                        appointments.Add(new AppointmentInfo() { Start = item.AddDate7.Value, End = item.AddDate8.Value, Subject = " PSO CHANGE " + item.IdbyProject, Description = item.Subject, Location = item.ProjectName });
            }

            // The list holds between zero and four appointments, in the order building, testing,
            // implementation, PSO.
            return appointments;

        }

    }
}
