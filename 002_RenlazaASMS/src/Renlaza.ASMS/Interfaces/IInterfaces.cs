using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IInterfaces
    /// </summary>
    public interface IInterfaces
    {
        /// <summary>
        /// Lists the state of the by model.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns>List&lt;InterfaceInfo&gt;.</returns>
        List<InterfaceInfo> ListbyModel(int modelId, RenlazaType type);

        /// <summary>
        /// Lists the state of the by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns>List&lt;InterfaceInfo&gt;.</returns>
        List<InterfaceInfo> ListbyProject(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the state of the data by model.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="idState">State of the identifier.</param>
        /// <param name="typeConsole">The type console.</param>
        /// <returns>List&lt;InterfaceDataInfo&gt;.</returns>
        List<InterfaceDataInfo> ListDatabyModel(int modelId, RenlazaType type, int idState, RenlazaConsoleType typeConsole);

        /// <summary>
        /// Lists the state of the data by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="idState">State of the identifier.</param>
        /// <param name="typeConsole">The type console.</param>
        /// <returns>List&lt;InterfaceDataInfo&gt;.</returns>
        List<InterfaceDataInfo> ListDatabyProject(int projectId, RenlazaType type, int idState, RenlazaConsoleType typeConsole);

        /// <summary>
        /// Lists the state.
        /// </summary>
        /// <param name="interfaceId">The interface identifier.</param>
        /// <param name="consoleType">Type of the console.</param>
        /// <returns>List&lt;InterfaceStatusInfo&gt;.</returns>
        List<InterfaceStatusInfo> ListStatus(int interfaceId, RenlazaConsoleType consoleType);

        /// <summary>
        /// Lists the state by status.
        /// </summary>
        /// <param name="statusId">The state identifier.</param>
        /// <returns>List&lt;InterfaceStatusInfo&gt;.</returns>
        List<InterfaceStatusInfo> ListStatusbyStatus(int statusId);

        /// <summary>
        /// Lists the fields by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="interfaceType">Type of the interface. if SelectColumns is false only return field of Search or Searcher interface, Default is Search.</param>
        /// <returns>IList&lt;SearchField&gt;.</returns>
        List<SearchField> ListSearchFieldbyProject(int projectId, RenlazaType type, InterfaceType interfaceType = InterfaceType.Search);

        /// <summary>
        /// Lists the fields by model.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="interfaceType">Type of the interface. if SelectColumns is false only return field of Search or Searcher interface, Default is Search.</param>
        /// <returns>IList&lt;SearchField&gt;.</returns>
        List<SearchField> ListSearchFieldbyModel(int modelId, RenlazaType type, InterfaceType interfaceType = InterfaceType.Search);

        /// <summary>
        /// Lists the fields by project.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="interfaceType">Type of the interface. if SelectColumns is false only return field of Search or Searcher interface, Default is Search.</param>
        /// <returns>IList&lt;SearchField&gt;.</returns>
        List<SearchField> ListSearchField(RenlazaType type, InterfaceType interfaceType = InterfaceType.Search);

        /// <summary>
        /// Lists the search operators.
        /// </summary>
        /// <param name="fieldType">Type of the field.</param>
        /// <returns>IList&lt;SearchOperator&gt;.</returns>
        List<SearchOperator> ListSearchOperators(FieldType fieldType);

        /// <summary>
        /// Lists the search constants.
        /// </summary>
        /// <param name="fieldType">Type of the field.</param>
        /// <returns>IList&lt;SearchValue&gt;.</returns>
        List<SearchValue> ListSearchConstants(FieldType fieldType);

        /// <summary>
        /// Lists the search functions.
        /// </summary>
        /// <param name="fieldType">Type of the field.</param>
        /// <returns>IList&lt;InterfaceFunctionInfo&gt;.</returns>
        List<InterfaceFunctionInfo> ListSearchFunctions(FieldType fieldType);

        /// <summary>
        /// Lists the search constants for user.
        /// </summary>
        /// <param name="fieldType">Type of the field.</param>
        /// <returns>IList&lt;SearchValue&gt;.</returns>
        List<SearchValue> ListSearchRecursiveConstants(FieldType fieldType);

        /// <summary>
        /// Updates the front end.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="tableId">The table identifier.</param>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="visible">The visible.</param>
        /// <param name="searcher">The searcher.</param>
        /// <returns><c>true</c> if SetConfigFrontEnd, <c>false</c> otherwise.</returns>
        bool UpdateConfigFrontEnd(int userId, int tableId, int fieldId, int visible, int searcher);

        /// <summary>
        /// Updates the front end.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="searcher">The searcher.</param>
        /// <returns><c>true</c> if SetConfigFrontEnd, <c>false</c> otherwise.</returns>
        bool UpdateConfigFrontEnd(int userId, RenlazaType type, int searcher);

        /// <summary>
        /// Lists the fields search by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="tableId">The table identifier.</param>
        /// <returns>IList&lt;SearchField&gt;.</returns>
        List<SearchField> ListFieldSearcherByUser(int userId, int tableId);

        /// <summary>
        /// Lists the fields by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns>List&lt;SearchField&gt;.</returns>
        List<SearchField> ListFieldSearcherByUser(int userId, RenlazaType type);

        /// <summary>
        /// Method that adds elements from a template to a module
        /// </summary>
        /// <param name="type">Type usable by the module</param>
        /// <param name="modelId">id of the module</param>
        void AddbyModel(RenlazaType type, int modelId);

        /// <summary>
        /// Method that adds elements from a template to a project
        /// </summary>
        /// <param name="projectId">id of the project</param>
        void AddbyProject(int projectId);

        /// <summary>
        /// Method that deletes elements from a template of the module
        /// </summary>
        /// <param name="modelId">id of the module</param>
        void DeletebyModel(int modelId);

        /// <summary>
        /// Method that deletes elements from a template of the project
        /// </summary>
        /// <param name="projectId">id of the project</param>
        void DeletebyProject(int projectId);

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(InterfaceInfo item);

        /// <summary>
        /// Updates the state.
        /// </summary>
        /// <param name="item">The item.</param>
        void UpdateStatus(InterfaceStatusInfo item);

        /// <summary>
        /// Update the interface informatioin - ignore 'now' parameter
        /// </summary>
        /// <param name="item">InterfaceInfo item</param>
        /// <param name="now">DateTime now</param>
        void Update(InterfaceInfo item, System.DateTime now);

        /// <summary>
        /// UpdateStatus the specified item - ignore 'now' parameter.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="now">now datetime</param>
        void UpdateStatus(InterfaceStatusInfo item, System.DateTime now);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">interface identifier.</param>
        /// <returns>InterfaceInfo.</returns>
        InterfaceInfo GetObject(int id);

        /// <summary>
        /// Lists the state of the search values.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="modelId"> The model identifier.</param>
        /// <param name="itemType">The field identifier.</param>
        /// <returns>The search values by id.</returns>
        List<SearchValue> ListSearchValues(string filter, int id, int projectId, int modelId, RenlazaType itemType);

        /// <summary>
        /// Mehod to insert the project objects in to new project or model.
        /// </summary>
        /// <param name="item">Model info.</param>
        void ImportModel(ModelInfo item);

        /// <summary>
        /// Lists the state by model.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="modelId">The model id.</param>
        /// <returns>List&lt;InterfaceStatusInfo&gt;.</returns>
        List<InterfaceStatusInfo> ListStatusbyModel(RenlazaType type, int modelId);
    }
}
