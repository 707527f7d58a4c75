/*
 * Business rules for user-defined additional fields: their definitions per item type and project
 * or model, the allowed values and per-status settings of each field, and the stored data of every
 * item. Definitions pass through AddInternal, DeleteInternal and UpdateOrderField, which keep a
 * running Order inside each Type/ProjectId/ModelId group. Item data moves between the opened,
 * closed and history stores through Close, ReOpen and Baseline. UpdatebyItem and Restore send each
 * value through the private UpdateData, which compares old and new values by field type, builds a
 * history entry and writes a DW snapshot. Add, Update, UpdateData, UpdateOrderField and Delete
 * wrap their work in a transaction on the shared context; the other write methods open no
 * transaction of their own.
 */
#region

using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Security.Permissions;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;

#endregion

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Holds the shared BaseContext and lazily resolved data-access objects for field definitions,
    /// opened, closed, DW and history data, values, statuses and builtin templates, plus a file
    /// module. The context is used here only to begin transactions; all reads and writes go through
    /// the DAO properties, each of which builds its object on first read.
    /// </summary>
    public class Fields : IFields
    {
        #region Properties

        /// <summary>
        /// The _context
        /// </summary>
        private readonly BaseContext context;

        #region Módulos de Acceso a Datos

        /// <summary>
        /// The lazy module field
        /// </summary>
        private readonly Lazy<FieldDAO> lazyModuleField;

        /// <summary>
        /// The lazy module closed data
        /// </summary>
        private readonly Lazy<FieldClosedDataDAO> lazyModuleClosedData;

        /// <summary>
        /// The lazy module opened data
        /// </summary>
        private readonly Lazy<FieldOpenedDataDAO> lazyModuleOpenedData;

        /// <summary>
        /// The lazy module d w data
        /// </summary>
        private readonly Lazy<FieldDWDataDAO> lazyModuleDWData;

        /// <summary>
        /// The lazy module value
        /// </summary>
        private readonly Lazy<FieldValueDAO> lazyModuleValue;

        /// <summary>
        /// The lazy module status
        /// </summary>
        private readonly Lazy<FieldStatusDAO> lazyModuleStatus;

        /// <summary>
        /// The lazy module builtin
        /// </summary>
        private readonly Lazy<FieldBuiltinDAO> lazyModuleBuiltin;

        /// <summary>
        /// The lazy module history data
        /// </summary>
        private readonly Lazy<FieldHistoryDataDAO> lazyModuleHistoryData;

        #endregion

        #region Instancias de otros Módulos

        /// <summary>
        /// The lazy module files
        /// </summary>
        private readonly Lazy<IFiles> lazyModuleFiles;

        #region Private

        /// <summary>
        /// Gets the module field.
        /// </summary>
        /// <value>
        /// The module field.
        /// </value>
        private FieldDAO moduleField => lazyModuleField.Value;

        /// <summary>
        /// Gets the module closed data.
        /// </summary>
        /// <value>
        /// The module closed data.
        /// </value>
        private FieldClosedDataDAO moduleClosedData => lazyModuleClosedData.Value;

        /// <summary>
        /// Gets the module opened data.
        /// </summary>
        /// <value>
        /// The module opened data.
        /// </value>
        private FieldOpenedDataDAO moduleOpenedData => lazyModuleOpenedData.Value;

        /// <summary>
        /// Gets the module d w data.
        /// </summary>
        /// <value>
        /// The module d w data.
        /// </value>
        private FieldDWDataDAO moduleDWData => lazyModuleDWData.Value;

        /// <summary>
        /// Gets the module value.
        /// </summary>
        /// <value>
        /// The module value.
        /// </value>
        private FieldValueDAO moduleValue => lazyModuleValue.Value;

        /// <summary>
        /// Gets the module status.
        /// </summary>
        /// <value>
        /// The module status.
        /// </value>
        private FieldStatusDAO moduleStatus => lazyModuleStatus.Value;

        /// <summary>
        /// Gets the module builtin.
        /// </summary>
        /// <value>
        /// The module builtin.
        /// </value>
        private FieldBuiltinDAO moduleBuiltin => lazyModuleBuiltin.Value;

        /// <summary>
        /// Gets the module history data.
        /// </summary>
        /// <value>
        /// The module history data.
        /// </value>
        private FieldHistoryDataDAO moduleHistoryData => lazyModuleHistoryData.Value;

        /// <summary>
        /// Gets the module files.
        /// </summary>
        /// <value>
        /// The module files.
        /// </value>
        private IFiles moduleFiles => lazyModuleFiles.Value;

        #endregion

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Fields" /> class.
        /// </summary>
        /// <param name="_context">The context.</param>
        /// <param name="_lazyModuleField">The lazy module field.</param>
        /// <param name="_lazyModuleClosedData">The lazy module closed data.</param>
        /// <param name="_lazyModuleOpenedData">The lazy module opened data.</param>
        /// <param name="_lazyModuleDWData">The lazy module d w data.</param>
        /// <param name="_lazyModuleValue">The lazy module value.</param>
        /// <param name="_lazyModuleStatus">The lazy module status.</param>
        /// <param name="_lazyModuleBuiltin">The lazy module builtin.</param>
        /// <param name="_lazyModuleHistoryData">The lazy module history data.</param>
        /// <param name="_lazyModuleFiles">The lazy module files.</param>
        public Fields(BaseContext _context, Lazy<FieldDAO> _lazyModuleField, Lazy<FieldClosedDataDAO> _lazyModuleClosedData, Lazy<FieldOpenedDataDAO> _lazyModuleOpenedData, Lazy<FieldDWDataDAO> _lazyModuleDWData, Lazy<FieldValueDAO> _lazyModuleValue, Lazy<FieldStatusDAO> _lazyModuleStatus, Lazy<FieldBuiltinDAO> _lazyModuleBuiltin, Lazy<FieldHistoryDataDAO> _lazyModuleHistoryData, Lazy<IFiles> _lazyModuleFiles)
        {
            // Only the Lazy wrappers are stored; no DAO or file module is created until its
            // property is first read, so building a Fields instance does no data access by itself.
            context = _context;
            lazyModuleField = _lazyModuleField;
            lazyModuleClosedData = _lazyModuleClosedData;
            lazyModuleOpenedData = _lazyModuleOpenedData;
            lazyModuleDWData = _lazyModuleDWData;
            lazyModuleValue = _lazyModuleValue;
            lazyModuleStatus = _lazyModuleStatus;
            lazyModuleBuiltin = _lazyModuleBuiltin;
            lazyModuleHistoryData = _lazyModuleHistoryData;
            lazyModuleFiles = _lazyModuleFiles;
        }

        #endregion

        #region Custom Methods

        #region User's functionality
        /// <summary>
        /// Agregar
        /// </summary>
        /// <param name="item">instancia de la entidad</param>
        /// <returns>Void</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Additionals.Add")]
        public void Add(FieldInfo item)
        {
            // AddInternal writes the definition and then its status rows; the commit runs only
            // after both steps return. Any exception rolls the transaction back and is rethrown
            // with its original stack, so the caller still receives it.
            using (var dbContextTransaction = context.Database.BeginTransaction())
            {
                try
                {
                    AddInternal(item);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Adds the internal.
        /// </summary>
        /// <param name="item">The item.</param>
        private void AddInternal(FieldInfo item)
        {
            // New fields are appended to their group: GetOrder is asked about the item's
            // Type/ProjectId/ModelId, and one is added to its result, so a result of 4 gives the
            // new field Order 5.
            var order = moduleField.GetOrder(item.Type, item.ProjectId, item.ModelId);
            item.Order = order + 1;
            moduleField.Add(item);
            // item.Id.Value is read after moduleField.Add, so the add must have put the new key
            // into item.Id; a null Id throws InvalidOperationException here. Status rows for the
            // new field are then created for the same type, project and model.
            moduleStatus.AddbyField(item.Id.Value, item.Type, item.ProjectId, item.ModelId);
        }

        /// <summary>
        /// Adds the builtin.
        /// </summary>
        /// <param name="type">The type.</param>
        public void AddbyModel(RenlazaType type, int modelId)
        {
            // Every builtin template of the given type is copied into a definition owned by the
            // model; ProjectId stays null and BuiltinId links the copy to its template. Each copy
            // goes through AddInternal, so the copies take consecutive Order values in the order
            // the templates are listed. No transaction is opened here.
            foreach (var builtinField in moduleBuiltin.ListbyType(type))
            {
                var field = new FieldInfo();
                field.Name = builtinField.Name;
                field.Identifier = builtinField.Identifier;
                field.Description = builtinField.Description;
                field.Type = builtinField.Type;
                field.FieldType = builtinField.FieldType;
                field.ModelId = modelId;
                field.BuiltinId = builtinField.Id;
                field.CatalogId = builtinField.CatalogId;
                AddInternal(field);
            }
        }

        /// <summary>
        /// Adds the project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        public void AddbyProject(int projectId)
        {
            // Only these eight item types receive project-level builtin fields; templates of any
            // other type are not copied. Each copy gets ProjectId set, leaves ModelId null and is
            // appended through AddInternal like a user-added field.
            var types = new List<RenlazaType> { RenlazaType.Service, RenlazaType.SLA, RenlazaType.UC, RenlazaType.OLA, RenlazaType.Client, RenlazaType.Specialist, RenlazaType.Company, RenlazaType.Provider };
            foreach (var builtinField in moduleBuiltin.ListbyTypes(types))
            {
                var field = new FieldInfo();
                field.Name = builtinField.Name;
                field.Identifier = builtinField.Identifier;
                field.Description = builtinField.Description;
                field.Type = builtinField.Type;
                field.FieldType = builtinField.FieldType;
                field.ProjectId = projectId;
                field.BuiltinId = builtinField.Id;
                field.CatalogId = builtinField.CatalogId;
                AddInternal(field);
            }
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="modelId">The model id.</param>
        public void AddbyItem(int itemId, RenlazaType type, int? projectId, int? modelId)
        {
            // Creation of the item's opened data rows is left entirely to the opened-data DAO;
            // field definitions, values and statuses are not touched.
            moduleOpenedData.AddbyItem(itemId, type, projectId, modelId);
        }

        /// <summary>
        /// Adds the value.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(PolicyType.Rule)]
        public void AddValue(FieldValueInfo item)
        {
            // Writes a value row directly, with no transaction; ImportModel and ImportProject call
            // this once per value and read item.Id back afterwards to remap ParentId links.
            moduleValue.Add(item);
        }

        [ExceptionCallHandler(PolicyType.Rule)]
        public void UpdateValue(FieldValueInfo item)
        {
            moduleValue.Update(item);
        }

        /// <summary>
        /// Actualizar
        /// </summary>
        /// <param name="item">instancia de la entidad</param>
        /// <returns>Void</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Additionals.Update")]
        public void Update(FieldInfo item)
        {
            // Same pattern as Add: the definition update runs inside a transaction that is rolled
            // back and the exception rethrown on any failure.
            using (var dbContextTransaction = context.Database.BeginTransaction())
            {
                try
                {
                    UpdateInternal(item);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Actualizar interno
        /// </summary>
        /// <param name="item">instancia de la entidad</param>
        /// <returns>Void</returns>
        public void UpdateInternal(FieldInfo item)
        {
            // Public and transaction-free, so the import methods can call it in the middle of
            // their own flow; only the definition row is written, while its status and value rows
            // are left as they are.
            moduleField.Update(item);
        }

        [ExceptionCallHandler(PolicyType.Rule)]
        public void UpdateData(List<FieldDataInfo> fields, int itemId, RenlazaType type, int? projectId, int? modelId)
        {
            // Runs UpdatebyItem inside a transaction and discards the history list it returns;
            // callers that need the change log call UpdatebyItem directly within their own
            // transaction.
            using (var dbContextTransaction = context.Database.BeginTransaction())
            {
                try
                {
                    UpdatebyItem(fields, itemId, type, projectId, modelId);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates the data.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <param name="itemId">The item id.</param>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="modelId">The model id.</param>
        public List<HistoryDetailInfo> UpdatebyItem(List<FieldDataInfo> fields, int itemId, RenlazaType type, int? projectId, int? modelId, RenlazaType? oldType = null, int? oldModelId = null)
        {
            // An empty fields list returns an empty result without reading or writing anything.
            // Otherwise every stored row of the item for the current type, model and project is
            // matched to an incoming value and handed to UpdateData, and each change it reports is
            // collected.
            var result = new List<HistoryDetailInfo>();
            if (fields.Count > 0)
            {
                var originalItems = moduleOpenedData.ListbyItem(itemId, type, modelId, projectId);
                List<FieldOpenedDataInfo> originalItemsOld = null;

                // Old rows are loaded only when both oldType and oldModelId are given, that is
                // when the item moved to another type or model; otherwise originalItemsOld stays
                // null and no fallback matching happens.
                if (oldType.HasValue && oldModelId.HasValue)
                {
                    originalItemsOld = moduleOpenedData.ListbyItem(itemId, oldType.Value, oldModelId.Value, projectId);
                }
                // One timestamp for the whole batch, so every DW snapshot written by this call
                // carries the same Date.
                var now = DateTime.Now;
                foreach (var originalItem in originalItems)
                {
                    FieldDataInfo item = null;
                    if (fields != null)
                        item = fields.Find(x => x.FieldId == originalItem.FieldId);

                    // Fallback match for an item that changed layout: if no incoming entry has the
                    // row's FieldId, an old row with the same Identifier and FieldType supplies
                    // the value. Example: field "code" is FieldId 25 in the new model; with no
                    // incoming entry for 25, the old model's "code" row of the same FieldType is
                    // used, carrying its value over.
                    if (item == null && originalItemsOld != null)
                        item = originalItemsOld.Find(x => (x.Identifier == originalItem.Identifier) && (x.FieldType == originalItem.FieldType));

                    // A null item is still passed on: UpdateData then records no change, but can
                    // still insert a row that has no ItemId yet.
                    var history = UpdateData(item, originalItem, itemId, type, now);
                    if (history != null)
                    {
                        result.Add(history);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Updates the data.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="originalItem">The original item.</param>
        /// <param name="itemId">The item id.</param>
        /// <param name="type">The type.</param>
        /// <param name="now">The now.</param>
        /// <returns>HistoryDetailInfo</returns>
        private HistoryDetailInfo UpdateData(FieldDataInfo item, FieldOpenedDataInfo originalItem, int itemId, RenlazaType type, DateTime now)
        {
            // Returns null unless a value differed; a null item, a row without FieldType or a type
            // not handled in the switch also give null. When a value differs, the new value is
            // copied into originalItem before the history entry is returned.
            HistoryDetailInfo result = null;
            if (item != null)
            {
                if (originalItem.FieldType.HasValue)
                {
                    switch (originalItem.FieldType.Value)
                    {
                        case FieldType.ShortText:
                        case FieldType.LongText:
                        case FieldType.Link:
                            {
                                // Text, long text and link fields compare and copy StringValue
                                // only; IntValue, DateValue and the other columns are left
                                // unchanged.
                                if (originalItem.StringValue != item.StringValue)
                                {
                                    result = new HistoryDetailInfo();
                                    result.FieldName = originalItem.Name;
                                    result.OldValue = originalItem.StringValue;
                                    result.NewValue = item.StringValue;
                                    originalItem.StringValue = item.StringValue;
                                }
                                break;
                            }
                        case FieldType.File:
                            {

                                // A new upload needs both a stream and a non-blank file name. The
                                // file is stored under "ServiceDesk/" plus the type folder plus
                                // the item id, for example ServiceDesk/AddIncidents/42 for
                                // incident 42, and the id returned by UploadFile becomes
                                // item.IntValue.
                                if (item.InputStream != null && !string.IsNullOrWhiteSpace(item.StringValue))
                                {
                                    var directory = "ServiceDesk/" + GetDir(type) + "/" + itemId.ToString();
                                    item.IntValue = moduleFiles.UploadFile(item.StringValue, item.Description, item.InputStream, directory, true);
                                }

                                // When a file was already stored and a different file id arrives,
                                // the old stored file is deleted before the stored id is replaced
                                // further down.
                                if (originalItem.IntValue != null)
                                {
                                    if ((item.IntValue != null) && (originalItem.IntValue != item.IntValue))
                                        moduleFiles.DeleteFile(originalItem.IntValue.Value);
                                }

                                // An empty file name in the incoming value means the file was
                                // removed: the stored file is deleted and the stored link cleared.
                                if (originalItem.IntValue != null && string.IsNullOrEmpty(item.StringValue))
                                {
                                    moduleFiles.DeleteFile(originalItem.IntValue.Value);
                                    originalItem.IntValue = null;
                                }

                                // A non-null incoming file id replaces the stored one; a null
                                // incoming id keeps the stored id unless the step above has just
                                // cleared it.
                                if (item.IntValue != null)
                                {
                                    if (originalItem.IntValue != item.IntValue)
                                        originalItem.IntValue = item.IntValue;
                                }

                                // History for files is keyed on the file name in StringValue, so
                                // replacing a file with another of the same name changes IntValue
                                // but returns no history entry.
                                if (originalItem.StringValue != item.StringValue)
                                {
                                    result = new HistoryDetailInfo();
                                    result.FieldName = originalItem.Name;
                                    result.OldValue = originalItem.StringValue;
                                    result.NewValue = item.StringValue;
                                    originalItem.StringValue = item.StringValue;
                                }
                                break;
                            }
                        case FieldType.Datetime:
                            {
                                // Datetime values are compared as nullable DateTime and logged
                                // with the default ToString of the nullable, which yields an empty
                                // string for a null side.
                                if (originalItem.DateValue != item.DateValue)
                                {
                                    result = new HistoryDetailInfo();
                                    result.FieldName = originalItem.Name;
                                    result.OldValue = originalItem.DateValue.ToString();
                                    result.NewValue = item.DateValue.ToString();
                                    originalItem.DateValue = item.DateValue;
                                }
                                break;
                            }
                        case FieldType.Date:
                            {
                                // "d" is the short date pattern of the current culture, so the
                                // logged text depends on the culture the code runs under; a null
                                // side is logged as an empty string.
                                if (originalItem.DateValue != item.DateValue)
                                {
                                    result = new HistoryDetailInfo();
                                    result.FieldName = originalItem.Name;
                                    if (originalItem.DateValue != null)
                                        result.OldValue = originalItem.DateValue.Value.ToString("d");
                                    else
                                        result.OldValue = "";

                                    if (item.DateValue != null)
                                        result.NewValue = item.DateValue.Value.ToString("d");
                                    else
                                        result.NewValue = "";
                                    originalItem.DateValue = item.DateValue;
                                }
                                break;
                            }
                        case FieldType.Time:
                            {
                                if (originalItem.DateValue != item.DateValue)
                                {
                                    // Time fields keep the time of day as a DateTime and are
                                    // logged as the span since 1 January 2000: a stored 2000-01-01
                                    // 14:30 gives "14:30:00", and a value one day later,
                                    // 2000-01-02 14:30, gives "1.14:30:00".
                                    var minDate = new DateTime(2000, 1, 1);
                                    result = new HistoryDetailInfo();
                                    result.FieldName = originalItem.Name;
                                    if (originalItem.DateValue != null)
                                        result.OldValue = (originalItem.DateValue.Value - minDate).ToString();
                                    else
                                        result.OldValue = "";

                                    if (item.DateValue != null)
                                        result.NewValue = (item.DateValue.Value - minDate).ToString();
                                    else
                                        result.NewValue = "";
                                    originalItem.DateValue = item.DateValue;
                                }
                                break;
                            }
                        case FieldType.List:
                        case FieldType.Recursive:
                        case FieldType.List2:
                        case FieldType.CatalogList:
                        case FieldType.CatalogTree:
                            {
                                // Selection-type fields compare only the selected id in IntValue,
                                // but log and copy the display text in StringValue too; a changed
                                // text with the same id produces no entry and is not copied.
                                if (originalItem.IntValue != item.IntValue)
                                {
                                    result = new HistoryDetailInfo();
                                    result.FieldName = originalItem.Name;
                                    result.OldValue = originalItem.StringValue;
                                    result.NewValue = item.StringValue;
                                    originalItem.StringValue = item.StringValue;
                                    originalItem.IntValue = item.IntValue;
                                }
                                break;
                            }
                        case FieldType.CheckBox:
                            {
                                // CheckBox values are nullable booleans, logged as "True" or
                                // "False", or as an empty string when null.
                                if (originalItem.BoolValue != item.BoolValue)
                                {
                                    result = new HistoryDetailInfo();
                                    result.FieldName = originalItem.Name;
                                    result.OldValue = originalItem.BoolValue.ToString();
                                    result.NewValue = item.BoolValue.ToString();
                                    originalItem.BoolValue = item.BoolValue;
                                }
                                break;
                            }
                        case FieldType.Numeric:
                        case FieldType.Decimal:
                            {
                                // Numeric and decimal fields share FloatValue and are logged with
                                // its default ToString, so the text follows the current culture's
                                // number format.
                                if (originalItem.FloatValue != item.FloatValue)
                                {
                                    result = new HistoryDetailInfo();
                                    result.FieldName = originalItem.Name;
                                    result.OldValue = originalItem.FloatValue.ToString();
                                    result.NewValue = item.FloatValue.ToString();
                                    originalItem.FloatValue = item.FloatValue;
                                }
                                break;
                            }
                        case FieldType.Currency:
                            {
                                // "C" is the currency format of the current culture; in an en-US
                                // culture 1234.5 is logged as "$1,234.50". A null side is logged
                                // as an empty string.
                                if (originalItem.FloatValue != item.FloatValue)
                                {
                                    result = new HistoryDetailInfo();
                                    result.FieldName = originalItem.Name;
                                    if (originalItem.FloatValue != null)
                                        result.OldValue = originalItem.FloatValue.Value.ToString("C");
                                    else
                                        result.OldValue = "";

                                    if (item.FloatValue != null)
                                        result.NewValue = item.FloatValue.Value.ToString("C");
                                    else
                                        result.NewValue = "";
                                    originalItem.FloatValue = item.FloatValue;
                                }
                                break;
                            }
                        default:
                            break;
                    }
                }
            }

            // A row with an ItemId already exists for this item: it is updated, and a DW snapshot
            // stamped with now is added, only when a change was found. A row without ItemId is
            // bound to itemId and type and inserted as a new opened row whether or not a change
            // was found, and no DW snapshot is written for it.
            if (originalItem.ItemId != null)
            {
                if (result != null)
                {
                    moduleOpenedData.Update(originalItem);
                    var dw = new FieldDWDataInfo(originalItem);
                    dw.Date = now;
                    moduleDWData.Add(dw);
                }
            }
            else
            {
                originalItem.ItemId = itemId;
                originalItem.Type = type;
                moduleOpenedData.Add(new FieldOpenedDataInfo(originalItem));
            }

            return result;
        }

        /// <summary>
        /// Gets the dir.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>System.String</returns>
        private string GetDir(RenlazaType type)
        {
            // Maps item types to the upload subfolder used for file fields. Release and any other
            // type not listed return an empty string, which gives a path such as ServiceDesk//42.
            var result = "";
            switch (type)
            {
                case RenlazaType.Change:
                    result = "AddChanges";
                    break;
                case RenlazaType.Incidents:
                    result = "AddIncidents";
                    break;
                case RenlazaType.Problem:
                    result = "AddProblems";
                    break;
                case RenlazaType.ServiceCall:
                    result = "AddServiceCalls";
                    break;
                case RenlazaType.Task:
                    result = "AddTasks";
                    break;
                case RenlazaType.Service:
                    result = "AddServices";
                    break;
                case RenlazaType.SLA:
                    result = "AddSLAs";
                    break;
                case RenlazaType.Article:
                    result = "AddSolutions";
                    break;
                case RenlazaType.Specialist:
                    result = "AddSpecialists";
                    break;
                case RenlazaType.Client:
                    result = "AddClients";
                    break;
                case RenlazaType.Company:
                    result = "AddCompanys";
                    break;
                case RenlazaType.Provider:
                    result = "AddProviders";
                    break;
                case RenlazaType.Maintenance:
                    result = "AddMaintenance";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Updates the order field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <param name="idOrder">The id order.</param>
        [ExceptionCallHandler(PolicyType.Rule)]
        public void UpdateOrderField(int fieldId, int idOrder)
        {
            // Moves one field to position idOrder inside its Type/ProjectId/ModelId group and
            // shifts every field in between by one place, all inside a single transaction.
            using (var dbContextTransaction = context.Database.BeginTransaction())
            {
                try
                {
                    var item = moduleField.GetObject(fieldId);

                    // Moving up: the fields from idOrder up to just below the old position move
                    // down one place. Example: moving Order 5 to 2 turns orders 2, 3, 4 into 3, 4,
                    // 5, and the moved field takes 2.
                    if (item.Order > idOrder)
                    {
                        moduleField.List(x => x.Type == item.Type && x.ProjectId == item.ProjectId && x.ModelId == item.ModelId && x.Order < item.Order && x.Order >= idOrder).ForEach(x =>
                        {
                            x.Order = x.Order + 1;
                        });
                    }
                    else if (item.Order < idOrder)
                    {
                        // Moving down: the fields after the old position up to idOrder move up one
                        // place. Example: moving Order 2 to 5 turns 3, 4, 5 into 2, 3, 4. When
                        // idOrder equals the current order, neither branch runs.
                        moduleField.List(x => x.Type == item.Type && x.ProjectId == item.ProjectId && x.ModelId == item.ModelId && x.Order > item.Order && x.Order <= idOrder).ForEach(x =>
                        {
                            x.Order = x.Order - 1;
                        });
                    }
                    // The moved field is given its new position only after its neighbours were
                    // shifted, and only this field is passed to moduleField.Update.
                    item.Order = idOrder;
                    moduleField.Update(item);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Eliminar
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <returns>Void</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Additionals.Delete")]
        public void Delete(int fieldId)
        {
            // Deletion runs inside a transaction, so the definition, its status and value rows and
            // the reordering of the remaining fields are rolled back together on failure.
            using (var dbContextTransaction = context.Database.BeginTransaction())
            {
                try
                {
                    DeleteInternal(fieldId);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Eliminar
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <returns>Void</returns>
        private void DeleteInternal(int fieldId)
        {
            // An unknown id leaves everything unchanged. Otherwise status and value rows go first,
            // then the definition, then every later field in the same group moves up one place so
            // the orders stay contiguous: deleting Order 3 of 1 to 5 leaves 1 to 4. Item data in
            // the opened, closed and history stores is not touched here.
            var item = moduleField.GetObject(fieldId);
            if (item != null)
            {
                moduleStatus.DeletebyField(fieldId);
                moduleValue.DeletebyField(fieldId);
                moduleField.Delete(item);
                var items = moduleField.List(x => x.Type == item.Type && x.ProjectId == item.ProjectId && x.ModelId == item.ModelId && x.Order > item.Order);
                items.ForEach(x => x.Order = x.Order - 1);
                items.ForEach(x => moduleField.Update(x));
            }
        }

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        public void DeletebyModel(int modelId)
        {
            // Removes every definition of the model, builtin copies and user fields alike, one at
            // a time through DeleteInternal; no transaction is opened here.
            var list = moduleField.ListSearchIds(x => x.ModelId == modelId);
            foreach (var item in list)
            {
                DeleteInternal(item);
            }
        }

        /// <summary>
        /// Deletes the specified project identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        public void DeletebyProject(int projectId)
        {
            // Only definitions copied from builtin templates are removed; project fields with a
            // null BuiltinId are kept.
            var list = moduleField.ListSearchIds(x => x.ProjectId == projectId && x.BuiltinId != null);
            foreach (var item in list)
            {
                DeleteInternal(item);
            }
        }

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        public void DeletebyItem(int itemId, RenlazaType type)
        {
            // Removes only the item's opened data; closed and history rows of the item remain.
            moduleOpenedData.DeletebyItem(itemId, type);
        }

        /// <summary>
        /// Eliminar
        /// </summary>
        /// <param name="id">id de la entidad</param>
        /// <returns>Void</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public void DeleteValue(int id)
        {
            // Deletes a single value row by id with no transaction; child values whose ParentId
            // points at it are not handled here.
            moduleValue.Delete(id);
        }

        /// <summary>
        /// Listar
        /// </summary>
        /// <returns>Listado de tipo BaseModel</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Additionals.List")]
        public List<FieldInfo> ListbyProject(RenlazaType type, int projectId)
        {
            // The Additionals.List role is demanded of the current principal before the DAO is
            // queried; filtering and ordering are left to the DAO.
            return moduleField.ListbyProject(type, projectId);
        }

        /// <summary>
        /// Listar
        /// </summary>
        /// <returns>Listado de tipo BaseModel</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Additionals.List")]
        public List<FieldInfo> ListbyModel(RenlazaType type, int modelId)
        {
            return moduleField.ListbyModel(type, modelId);
        }

        /// <summary>
        /// Listar
        /// </summary>
        /// <returns>Listado de tipo BaseModel</returns>
        public List<FieldDataInfo> ListDatabyItem(int itemId, RenlazaType type, int? modelId = null, int? projectId = null, int? categoryId = null)
        {
            // Opened rows are cast one by one to FieldDataInfo; the optional model, project and
            // category filters are passed through unchanged.
            return moduleOpenedData.ListbyItem(itemId, type, modelId, projectId, categoryId).Select(x => (FieldDataInfo)x).ToList();
        }

        /// <summary>
        /// Listar
        /// </summary>
        /// <returns>Listado de tipo BaseModel</returns>
        public List<FieldDataInfo> ListDatabyItems(List<int> ids)
        {
            return moduleOpenedData.ListbyItem(ids).Select(x => (FieldDataInfo)x).ToList();
        }

        /// <summary>
        /// Opened returns opened rows, Closed returns closed rows, and All returns the opened rows
        /// first followed by the closed ones; any other RepositoryType value gives an empty list.
        /// </summary>
        public List<FieldDataInfo> ListDatabyItems(int[] itemIds, RenlazaType type, RepositoryType repository = RepositoryType.Opened)
        {
            var items = new List<FieldDataInfo>();
            switch (repository)
            {
                case RepositoryType.Opened:
                    items.AddRange(moduleOpenedData.ListbyItems(itemIds, type));
                    break;
                case RepositoryType.All:
                    items.AddRange(moduleOpenedData.ListbyItems(itemIds, type));
                    items.AddRange(moduleClosedData.ListbyItems(itemIds, type));
                    break;
                case RepositoryType.Closed:
                    items.AddRange(moduleClosedData.ListbyItems(itemIds, type));
                    break;
            }
            return items;
        }

        /// <summary>
        /// Listar
        /// </summary>
        /// <returns>Listado de tipo BaseModel</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<FieldStatusInfo> ListStatus(int fieldId, RenlazaConsoleType consoleType)
        {
            // Status and value listings pass their arguments straight to their DAO and add no
            // filtering of their own.
            return moduleStatus.ListbyField(fieldId, consoleType);
        }

        /// <summary>
        /// Listar
        /// </summary>
        /// <returns>Listado de tipo BaseModel</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<FieldStatusInfo> ListStatusbyModel(RenlazaType type, int modelId)
        {
            return moduleStatus.ListbyModel(type, modelId);
        }

        /// <summary>
        /// Listar
        /// </summary>
        /// <returns>Listado de tipo BaseModel</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<FieldStatusInfo> ListStatusbyProject(RenlazaType type, int projectId)
        {
            return moduleStatus.ListbyProject(type, projectId);
        }

        /// <summary>
        /// Listar
        /// </summary>
        /// <returns>Listado de tipo BaseModel</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<FieldValueInfo> ListValues(int fieldId)
        {
            return moduleValue.ListbyField(fieldId);
        }

        /// <summary>
        /// Listar
        /// </summary>
        /// <returns>Listado de tipo BaseModel</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<FieldValueInfo> ListValuesbyModel(RenlazaType type, int modelId)
        {
            return moduleValue.ListbyModel(type, modelId);
        }

        /// <summary>
        /// Listar
        /// </summary>
        /// <returns>Listado de tipo BaseModel</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<FieldValueInfo> ListValuesbyProject(RenlazaType type, int proectId)
        {
            return moduleValue.ListbyProject(type, proectId);
        }

        /// <summary>
        /// Obtener modelo por su identificador
        /// </summary>
        /// <param name="id">identificador del modeloBaseModel</param>
        /// <returns>instancia del modelo solicitado</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Additionals.GetObject")]
        public FieldInfo GetObject(int id)
        {
            return moduleField.GetObject(id);
        }

        [ExceptionCallHandler(PolicyType.Rule)]
        public void UpdateStatus(FieldStatusInfo item)
        {
            // Update status for additionals
            UpdateStatusInternal(item);
        }

        /// <summary>
        /// Updates the status internal.
        /// </summary>
        /// <param name="item">The item.</param>
        private void UpdateStatusInternal(FieldStatusInfo item)
        {
            moduleStatus.Update(item);
        }

        /// <summary>
        /// Lists the data byploy.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List.&lt;FieldOpenedData&gt;.</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<FieldDataInfo> ListDatabyProject(RenlazaType type, int projectId, int statusId, RenlazaConsoleType typeConsole, int? categoryId = null)
        {
            // null is passed in the model position and projectId in the project position; the
            // status and console arguments go to the DAO unchanged.
            return moduleOpenedData.List(type, null, projectId, statusId, typeConsole, categoryId).Select(x => (FieldDataInfo)x).ToList();
        }

        /// <summary>
        /// Lists the data byploy.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List.&lt;FieldOpenedData&gt;.</returns>
        public List<FieldDataInfo> ListDatabyProject(RenlazaType type, int projectId, int? categoryId = null)
        {
            // Same as the overload above but without status and console arguments, so a different
            // DAO overload is used.
            return moduleOpenedData.List(type, null, projectId, categoryId).Select(x => (FieldDataInfo)x).ToList();
        }

        /// <summary>
        /// Lists the data by model.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <returns>List.&lt;FieldOpenedData&gt;.</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<FieldDataInfo> ListDatabyModel(RenlazaType type, int modelId, int statusId, RenlazaConsoleType typeConsole, int? categoryId = null)
        {
            // Mirror of the project variant: modelId fills the model position and null the project
            // position.
            return moduleOpenedData.List(type, modelId, null, statusId, typeConsole, categoryId).Select(x => (FieldDataInfo)x).ToList();
        }

        /// <summary>
        /// Lists the data by model.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <returns>List.&lt;FieldOpenedData&gt;.</returns>
        public List<FieldDataInfo> ListDatabyModel(RenlazaType type, int modelId, int? categoryId = null)
        {
            return moduleOpenedData.List(type, modelId, null, categoryId).Select(x => (FieldDataInfo)x).ToList();
        }

        /// <summary>
        /// Lists the item databy project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List.&lt;FieldOpenedData&gt;.</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<FieldDataInfo> ListItemDatabyProject(int itemId, RenlazaType type, int projectId, int statusId, RenlazaConsoleType typeConsole, int? categoryId = null, bool closed = false)
        {
            var result = new List<FieldDataInfo>();
            // The closed flag only decides which store is read; both stores get the same arguments
            // and the result is cast to FieldDataInfo.
            if (closed)
            {
                result = moduleClosedData.ListbyItem(itemId, type, null, projectId, statusId, typeConsole, categoryId).Select(x => (FieldDataInfo)x).ToList();
            }
            else
            {
                result = moduleOpenedData.ListbyItem(itemId, type, null, projectId, statusId, typeConsole, categoryId).Select(x => (FieldDataInfo)x).ToList();
            }
            return result;
        }

        /// <summary>
        /// Lists the item databy model.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <returns>List.&lt;FieldOpenedData&gt;.</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<FieldDataInfo> ListItemDatabyModel(int itemId, RenlazaType type, int modelId, int statusId, RenlazaConsoleType typeConsole, int? categoryId = null, bool closed = false)
        {
            var result = new List<FieldDataInfo>();
            if (closed)
            {
                result = moduleClosedData.ListbyItem(itemId, type, modelId, null, statusId, typeConsole, categoryId).Select(x => (FieldDataInfo)x).ToList();
            }
            else
            {
                result = moduleOpenedData.ListbyItem(itemId, type, modelId, null, statusId, typeConsole, categoryId).Select(x => (FieldDataInfo)x).ToList();
            }
            return result;
        }

        /// <summary>
        /// Closes the specified item identifier.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        public void Close(int itemId, RenlazaType type)
        {
            // The six work-item types share one data space: closing any of them moves the opened
            // rows of itemId under all six types, not only under the given type. Each row is
            // copied into the closed store and then deleted from the opened store, one row at a
            // time, with no transaction here.
            var types = new List<RenlazaType> { RenlazaType.Incidents, RenlazaType.Problem, RenlazaType.Change, RenlazaType.Release, RenlazaType.Maintenance, RenlazaType.ServiceCall };
            var data = new List<FieldOpenedDataInfo>();

            if (types.Contains(type))
            {
                data = moduleOpenedData.ListbyItem(itemId, types);
            }
            else
            {
                data = moduleOpenedData.ListbyItem(itemId, type);
            }

            foreach (var item in data)
            {
                moduleClosedData.Add(new FieldClosedDataInfo(item));
                moduleOpenedData.Delete(item);
            }
        }

        /// <summary>
        /// Res the open.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        public void ReOpen(int itemId, int closedItemId, RenlazaType type)
        {
            // Rows are looked up under closedItemId but reinserted under itemId, so the reopened
            // data can belong to a different item id; the six work-item types are grouped in the
            // same way as in Close.
            var types = new List<RenlazaType> { RenlazaType.Incidents, RenlazaType.Problem, RenlazaType.Change, RenlazaType.Release, RenlazaType.Maintenance, RenlazaType.ServiceCall };
            var data = new List<FieldClosedDataInfo>();

            if (types.Contains(type))
            {
                data = moduleClosedData.ListbyItem(closedItemId, types);
            }
            else
            {
                data = moduleClosedData.ListbyItem(closedItemId, type);
            }

            foreach (var item in data)
            {
                var openedItem = new FieldOpenedDataInfo(item);
                openedItem.ItemId = itemId;
                moduleOpenedData.Add(openedItem);
                moduleClosedData.Delete(item);
            }
        }

        /// <summary>
        /// Baselines the specified item identifier.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        public void Baseline(int itemId, RenlazaType type, int baselineId)
        {
            // Copies every current opened row of the item into the history store tagged with
            // baselineId; the opened rows themselves are left unchanged.
            var items = moduleOpenedData.ListbyItem(itemId, type);
            foreach (var item in items)
            {
                var history = new FieldHistoryDataInfo(item);
                history.BaseLineId = baselineId;
                moduleHistoryData.Add(history);
            }
        }

        /// <summary>
        /// Lists the data b y base line.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="baselineId">The baseline identifier.</param>
        /// <returns>List.&lt;FieldDataInfo&gt;.</returns>
        public List<FieldDataInfo> ListDatabyBaseLine(int itemId, RenlazaType type, int? baselineId)
        {
            // A null baselineId returns the item's current opened data; otherwise the rows saved
            // for that baseline are returned.
            if (baselineId != null)
            {
                return moduleHistoryData.ListbyBaseLine(itemId, type, baselineId.Value).Select(x => (FieldDataInfo)x).ToList();
            }
            return moduleOpenedData.ListbyItem(itemId, type).Select(x => (FieldDataInfo)x).ToList();
        }

        /// <summary>
        /// Restores the specified item identifier.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="baselineId">The baseline identifier.</param>
        /// <param name="now">The now.</param>
        /// <returns>List.&lt;HistoryDetailInfo&gt;.</returns>
        public List<HistoryDetailInfo> Restore(int itemId, RenlazaType type, int baselineId, DateTime now)
        {
            // Reuses UpdateData, so each restored value yields the same history entries and DW
            // snapshots as a normal edit, all stamped with the caller's now. Fields with no row in
            // the baseline receive a null item and keep their current value.
            var result = new List<HistoryDetailInfo>();
            var originalItems = moduleOpenedData.ListbyItem(itemId, type);
            var items = moduleHistoryData.ListbyBaseLine(itemId, type, baselineId);
            foreach (var originalItem in originalItems)
            {
                var item = items.Find(x => x.FieldId == originalItem.FieldId);
                var history = UpdateData(item, originalItem, itemId, type, now);
                if (history != null)
                {
                    result.Add(history);
                }
            }
            return result;
        }
        #endregion

        [ExceptionCallHandler(PolicyType.Rule)]
        public List<SearchField> ListSearchField(RenlazaType caseType)
        {
            // Unlike the model and project variants, this list is returned as the DAO gives it,
            // without Member strings being filled in.
            return moduleField.ListSearchField(caseType);
        }

        /// <summary>
        /// Processes the search.
        /// </summary>
        /// <param name="list">The list.</param>
        private void ProcessSearch(List<SearchField> list, InterfaceType interfaceType = InterfaceType.Search)
        {
            // Fills each SearchField.Member with an accessor expression built from the field id; a
            // Date field with Id 17 gets "GetDate(17)". Fields of any type not listed keep the
            // Member they already had.
            foreach (var item in list)
            {
                switch (item.Type)
                {
                    case FieldType.CheckBox:
                        item.Member = "GetBool(" + item.Id.ToString() + ")";
                        break;
                    case FieldType.Datetime:
                    case FieldType.Date:
                    case FieldType.Time:
                        item.Member = "GetDate(" + item.Id.ToString() + ")";
                        break;
                    case FieldType.Numeric:
                    case FieldType.Decimal:
                    case FieldType.Currency:
                        item.Member = "GetFloat(" + item.Id.ToString() + ")";
                        break;
                    case FieldType.ShortText:
                    case FieldType.LongText:
                    case FieldType.File:
                    case FieldType.Link:
                        item.Member = "GetString(" + item.Id.ToString() + ")";
                        break;
                    case FieldType.List:
                    case FieldType.Recursive:
                    case FieldType.List2:
                    case FieldType.CatalogList:
                    case FieldType.CatalogTree:                        
                        // Selection-type fields are searched by their selected id through GetInt,
                        // but the Replace interface reads their display text through GetString.
                        if(interfaceType == InterfaceType.Replace)
                            item.Member = "GetString(" + item.Id.ToString() + ")";
                        else
                            item.Member = "GetInt(" + item.Id.ToString() + ")";
                        break;
                }
            }
        }

        /// <summary>
        /// Lists the search field byproject.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="interfaceType">Type of the interface.</param>
        /// <returns>List.&lt;SearchField&gt;.</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<SearchField> ListSearchFieldbyModel(int modelId, InterfaceType interfaceType = InterfaceType.Search)
        {
            // The DAO result is processed in place, so the returned list carries the Member
            // expressions for the requested interface type.
            var result = moduleField.ListSearchFieldbyModel(modelId);
            ProcessSearch(result, interfaceType);
            return result;
        }

        /// <summary>
        /// Lists the search field byproject.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="interfaceType">Type of the interface.</param>
        /// <returns>List.&lt;SearchField&gt;.</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<SearchField> ListSearchFieldbyProject(RenlazaType type, int projectId, InterfaceType interfaceType = InterfaceType.Search)
        {
            // Same as the model variant, filtered by item type and project before the Member
            // expressions are filled in.
            var result = moduleField.ListSearchFieldbyProject(type, projectId);
            ProcessSearch(result, interfaceType);
            return result;
        }

        /// <summary>
        /// Lists the search values.
        /// </summary>
        /// <param name="fieldId">The field identifier.</param>
        /// <returns>List.&lt;SearchValue&gt;.</returns>
        [ExceptionCallHandler(PolicyType.Rule)]
        public List<SearchValue> ListSearchValues(int fieldId)
        {
            // Passed straight to the definition DAO with no processing.
            return moduleField.ListSearchValues(fieldId);
        }

        /// <summary>
        /// Imports the model.
        /// </summary>
        /// <param name="item">The item.</param>
        public void ImportModel(ModelInfo item)
        {
            // Imported fields carry ids from their source; each is rebound to this model and its
            // type, saved, and every status and value pointing at the old id is redirected to the
            // new id. Fields without BuiltinId are appended through AddInternal; builtin ones have
            // Id set to 0 and go through UpdateInternal.
            foreach (var field in item.Fields)
            {
                var fieldOldId = field.Id.Value;
                field.ModelId = item.Id;
                field.Type = item.Type;
                if (!field.BuiltinId.HasValue)
                {
                    AddInternal(field);
                }
                else
                {
                    field.Id = 0;
                    UpdateInternal(field);
                }
                // The remapping reads field.Id after the save, so it relies on the save leaving
                // the stored key in field.Id; a null Id throws InvalidOperationException here.
                var fieldId = field.Id.Value;
                foreach (var status in item.FieldStatus)
                {
                    if (status.FieldId == fieldOldId)
                    {
                        status.FieldId = fieldId;
                    }
                }
                foreach (var value in item.FieldValues)
                {
                    if (value.FieldId == fieldOldId)
                    {
                        value.FieldId = fieldId;
                    }
                }
            }
            // Statuses are written only after every field id has been remapped, so each one
            // already points at a field of this model.
            foreach (var item2 in item.FieldStatus)
            {
                UpdateStatusInternal(item2);
            }
            // Values are added one at a time; after each insert, any value whose ParentId held
            // that value's old id is given the new id. Example: value 10 with a child whose
            // ParentId is 10 is saved as 55, so the child now carries ParentId 55. A child saved
            // before its parent was remapped would keep the old ParentId in storage.
            foreach (var item2 in item.FieldValues)
            {
                var fieldValueOldId = item2.Id.Value;
                AddValue(item2);
                var fieldValueId = item2.Id.Value;
                foreach (var value in item.FieldValues)
                {
                    if (value.ParentId == fieldValueOldId)
                    {
                        value.ParentId = fieldValueId;
                    }
                }
            }
            // Second pass that writes every value again, so ParentId links remapped after a
            // value's own insert are stored as well.
            foreach (var item2 in item.FieldValues)
            {
                UpdateValue(item2);
            }
        }

        /// <summary>
        /// Imports the project.
        /// </summary>
        /// <param name="item">The item.</param>
        public void ImportProject(ProjectInfo item)
        {
            // Same import steps as ImportModel, but each field is bound to the project through
            // ProjectId and keeps its own Type instead of taking the model's.
            foreach (var field in item.Fields)
            {
                var fieldOldId = field.Id.Value;
                field.ProjectId = item.Id;
                if (!field.BuiltinId.HasValue)
                {
                    AddInternal(field);
                }
                else
                {
                    field.Id = 0;
                    UpdateInternal(field);
                }
                var fieldId = field.Id.Value;
                foreach (var status in item.FieldStatus)
                {
                    if (status.FieldId == fieldOldId)
                    {
                        status.FieldId = fieldId;
                    }
                }
                foreach (var value in item.FieldValues)
                {
                    if (value.FieldId == fieldOldId)
                    {
                        value.FieldId = fieldId;
                    }
                }
            }
            // Statuses are saved after all field ids are remapped, as in ImportModel.
            foreach (var item2 in item.FieldStatus)
            {
                UpdateStatusInternal(item2);
            }
            // Values are inserted and their children's ParentId remapped from old to new id,
            // exactly as in ImportModel.
            foreach (var item2 in item.FieldValues)
            {
                var fieldValueOldId = item2.Id.Value;
                AddValue(item2);
                var fieldValueId = item2.Id.Value;
                foreach (var value in item.FieldValues)
                {
                    if (value.ParentId == fieldValueOldId)
                    {
                        value.ParentId = fieldValueId;
                    }
                }
            }
            // Final pass that stores the remapped ParentId of every imported value.
            foreach (var item2 in item.FieldValues)
            {
                UpdateValue(item2);
            }
        }
            #endregion
        }
}
