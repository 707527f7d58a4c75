using System;
using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface for item attributes
    /// </summary>
    public interface IFields
    {
        #region Methods

        /// <summary>
        /// Add field
        /// </summary>
        /// <param name="item">Item</param>
        void Add(FieldInfo item);

        /// <summary>
        /// Update field
        /// </summary>
        /// <param name="item">Item</param>
        void Update(FieldInfo item);

        /// <summary>
        /// Delete filed
        /// </summary>
        /// <param name="fieldId">Field Identifier</param>
        void Delete(int fieldId);

        /// <summary>
        /// Get a Item object by id
        /// </summary>
        /// <param name="id">item id</param>
        /// <returns>Item</returns>
        FieldInfo GetObject(int id);

        /// <summary>
        /// Update order category 
        /// </summary>
        /// <param name="fieldId">Field Id</param>
        /// <param name="idOrder">Order identifier</param>
        void UpdateOrderField(int fieldId, int idOrder);

        /// <summary>
        /// Add Value to field
        /// </summary>
        /// <param name="item">Item</param>
        void AddValue(FieldValueInfo item);

        /// <summary>
        /// Delete Value by id
        /// </summary>
        /// <param name="lookupId">field id</param>
        void DeleteValue(int lookupId);

        /// <summary>
        /// Update item data by case or service
        /// </summary>
        /// <param name="fields">Item information</param>
        /// <param name="itemId">Case identifier</param>
        /// <param name="type">type</param>
        /// <param name="projectId">project identifier</param>
        /// <param name="modelId">model identifier</param>
        void UpdateData(List<FieldDataInfo> fields, int itemId, RenlazaType type, int? projectId, int? modelId);

        /// <summary>
        /// Delete attribute by item
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Type</param>
        void DeletebyItem(int itemId, RenlazaType type);

        /// <summary>
        /// Close attribute by item
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Type</param>
        void Close(int itemId, RenlazaType type);

        /// <summary>
        /// ReOpen attribute by item
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="closedItemId">Closed Item Id</param>
        /// <param name="type">Type</param>
        void ReOpen(int itemId, int closedItemId, RenlazaType type);

        /// <summary>
        /// Update a status Field info        
        /// </summary>
        /// <param name="item">Item</param>
        void UpdateStatus(FieldStatusInfo item);

        /// <summary>
        /// Update item data by case or service
        /// </summary>
        /// <param name="fields">Item information</param>
        /// <param name="itemId">Case identifier</param>
        /// <param name="type">type</param>
        /// <param name="projectId">project identifier</param>
        /// <param name="modelId">model identifier</param>
        /// <param name="oldType">Old Type</param>
        /// <param name="oldModelId">Old Model Id</param>
        List<HistoryDetailInfo> UpdatebyItem(List<FieldDataInfo> fields, int itemId, RenlazaType type,
            int? projectId, int? modelId, RenlazaType? oldType = null, int? oldModelId = null);

        /// <summary>
        /// List attribute by model
        /// </summary>
        /// <param name="type">Item Type</param>
        /// <param name="projectId">project id</param>
        /// <returns>Item list</returns>
        List<FieldInfo> ListbyProject(RenlazaType type, int projectId);

        /// <summary>
        /// List attribute by model
        /// </summary>
        /// <param name="type">Item Type</param>
        /// <param name="modelId">model identifier</param>
        /// <returns>Item list</returns>
        List<FieldInfo> ListbyModel(RenlazaType type, int modelId);

        /// <summary>
        /// List data attributes by project for item
        /// </summary>
        /// <param name="itemId">case identifier</param>
        /// <param name="type">type</param>
        /// <param name="projectId">project identifier</param>
        /// <param name="statusId">status identifier</param>
        /// <param name="typeConsole">Console Type. 1 Document,2 Case,3 Release, 4 Service</param>
        /// <param name="categoryId">category Id</param>
        /// <param name="closed">closed</param>
        /// <returns>Field list</returns>
        List<FieldDataInfo> ListItemDatabyProject(int itemId, RenlazaType type, int projectId, int statusId, RenlazaConsoleType typeConsole, int? categoryId = null, bool closed = false);

        /// <summary>
        /// List item attributes by model
        /// </summary>
        /// <param name="itemId">case identifier</param>
        /// <param name="type">type</param>
        /// <param name="modelId">model identifier</param>
        /// <param name="statusId">status identifier</param>
        /// <param name="typeConsole">Console Type. 1 Document,2 Case,3 Release, 4 Service</param>
        /// <param name="categoryId">category Id</param>
        /// <param name="closed">closed</param>
        /// <returns>Fiel Item list</returns>
        List<FieldDataInfo> ListItemDatabyModel(int itemId, RenlazaType type, int modelId, int statusId, RenlazaConsoleType typeConsole, int? categoryId = null, bool closed = false);

        /// <summary>
        /// List attributes by project for item
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="projectId">project identifier</param>
        /// <param name="statusId">status identifier</param>
        /// <param name="typeConsole">Console Type. 1 Document,2 Case,3 Release, 4 Service</param>
        /// <param name="categoryId">category identifier</param>
        /// <returns>Field list</returns>
        List<FieldDataInfo> ListDatabyProject(RenlazaType type, int projectId, int statusId, RenlazaConsoleType typeConsole, int? categoryId = null);

        /// <summary>
        /// List attributes by project for item
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="projectId">project identifier</param>
        /// <param name="categoryId">category identifier</param>
        /// <returns>Field list</returns>
        List<FieldDataInfo> ListDatabyProject(RenlazaType type, int projectId, int? categoryId = null);

        /// <summary>
        /// List attributes by model
        /// </summary>
        /// <param name="type">Type identifier</param>
        /// <param name="modelId">model identifier</param>
        /// <param name="statusId">status identifier</param>
        /// <param name="typeConsole">Console Type. 1 Document,2 Case,3 Release, 4 Service</param>
        /// <param name="categoryId">code category</param>
        /// <returns>Field list</returns>
        List<FieldDataInfo> ListDatabyModel(RenlazaType type, int modelId, int statusId, RenlazaConsoleType typeConsole, int? categoryId = null);

        /// <summary>
        /// List attributes by model
        /// </summary>
        /// <param name="type">Type identifier</param>
        /// <param name="modelId">model identifier</param>
        /// <param name="categoryId">code category</param>
        /// <returns>Field list</returns>
        List<FieldDataInfo> ListDatabyModel(RenlazaType type, int modelId, int? categoryId = null);

        /// <summary>
        /// List attribute by item
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Item Type</param>
        /// <param name="modelId">Model Id</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="categoryId">Category Id</param>
        /// <returns>Field list</returns>
        List<FieldDataInfo> ListDatabyItem(int itemId, RenlazaType type, int? modelId = null, int? projectId = null, int? categoryId = null);

        /// <summary>
        /// List all attribute by item ids
        /// </summary>
        /// <param name="ids"> ids </param>
        /// <returns> field list </returns>
        List<FieldDataInfo> ListDatabyItems(List<int> ids);

        /// <summary>
        /// List all attribute by item ids
        /// </summary>
        /// <param name="itemIds">Item Id</param>
        /// <param name="type">Item Type</param>
        /// <param name="repository">repository</param>
        /// <returns>Field list</returns>
        List<FieldDataInfo> ListDatabyItems(int[] itemIds, RenlazaType type, RepositoryType repository = RepositoryType.Opened);

        /// <summary>
        /// List attribute by baseline
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Item Type</param>
        /// <param name="baselineId">Baseline Id</param>
        /// <returns>Field list</returns>
        List<FieldDataInfo> ListDatabyBaseLine(int itemId, RenlazaType type, int? baselineId);

        /// <summary>
        /// List status of field
        /// </summary>
        /// <param name="fieldId">field id</param>
        /// <param name="consoleType">Console Type. 1 Document,2 Case,3 Release, 4 Service</param>
        /// <returns>List status field</returns>
        List<FieldStatusInfo> ListStatus(int fieldId, RenlazaConsoleType consoleType);

        /// <summary>
        /// List values by identifier
        /// </summary>
        /// <param name="fieldId">Field Id</param>
        /// <returns>Field Value list</returns>
        List<FieldValueInfo> ListValues(int fieldId);

        /// <summary>
        /// List attributes serach by type
        /// </summary>
        /// <param name="caseType">Item Type</param>
        /// <returns>Item Value list</returns>
        List<SearchField> ListSearchField(RenlazaType caseType);

        /// <summary>
        /// List attributes serach by model
        /// </summary>
        /// <param name="modelId">Model Id</param>
        /// <param name="interfaceType">interface Type</param>
        /// <returns>Item Value list</returns>
        List<SearchField> ListSearchFieldbyModel(int modelId, InterfaceType interfaceType = InterfaceType.Search);

        /// <summary>
        /// List attributes serach by project
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="interfaceType">interface Type</param>
        /// <returns>List search field</returns>
        List<SearchField> ListSearchFieldbyProject(RenlazaType type, int projectId, InterfaceType interfaceType = InterfaceType.Search);

        /// <summary>
        /// List values to search
        /// </summary>
        /// <param name="fieldId">Field Id</param>
        /// <returns>List values</returns>
        List<SearchValue> ListSearchValues(int fieldId);

        /// <summary>
        /// Update item Value
        /// </summary>
        /// <param name="item">item value</param>
        void UpdateValue(FieldValueInfo item);

        /// <summary>
        /// Delete field by Model
        /// </summary>
        /// <param name="modelId">Model Id</param>
        void DeletebyModel(int modelId);

        /// <summary>
        /// Delete x project
        /// </summary>
        /// <param name="projectId">project Id</param>
        void DeletebyProject(int projectId);

        /// <summary>
        /// Add item by project
        /// </summary>
        /// <param name="projectId">Project Id</param>
        void AddbyProject(int projectId);

        /// <summary>
        /// Add item by model
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="modelId">model Id</param>
        void AddbyModel(RenlazaType type, int modelId);

        /// <summary>
        /// Add fields by item
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Item Type</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="modelId">Model Id</param>
        void AddbyItem(int itemId, RenlazaType type, int? projectId, int? modelId);

        /// <summary>
        /// Run the baseline
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Item Type</param>
        /// <param name="baselineId">Baseline</param>
        void Baseline(int itemId, RenlazaType type, int baselineId);

        /// <summary>
        /// Run the backtrace
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Item Type</param>
        /// <param name="baselineId">Baseline</param>
        /// <param name="now">Time now</param>
        List<HistoryDetailInfo> Restore(int itemId, RenlazaType type, int baselineId, DateTime now);

        /// <summary>
        /// Import a Model
        /// </summary>
        /// <param name="item">Model</param>
        void ImportModel(ModelInfo item);

        /// <summary>
        /// List status by model
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="modelId">model id</param>
        /// <returns>List of status</returns>
        List<FieldStatusInfo> ListStatusbyModel(RenlazaType type, int modelId);

        /// <summary>
        /// List Status by project
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="projectId">project id</param>
        /// <returns>List of status</returns>
        List<FieldStatusInfo> ListStatusbyProject(RenlazaType type, int projectId);

        /// <summary>
        /// List Values by Model
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="modelId">model id</param>
        /// <returns>List of values</returns>
        List<FieldValueInfo> ListValuesbyModel(RenlazaType type, int modelId);

        /// <summary>
        /// List Values by Project
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="proectId">project id</param>
        /// <returns>List of values</returns>
        List<FieldValueInfo> ListValuesbyProject(RenlazaType type, int proectId);

        /// <summary>
        /// Import data
        /// </summary>
        /// <param name="item">Item</param>
        void ImportProject(ProjectInfo item);

        #endregion Methods
    }
}
