using System.Collections.Generic;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;

using System.IO;

namespace Renlaza.QUAMELIO.Interfaces
{
    /// <summary>
    /// Event interface
    /// </summary>
    public interface IEvents
    {
        /// <summary>
        /// Create a new event using an object EventEntity
        /// </summary>
        /// <param name="item">EventEntity</param>
        /// <returns>Identity generated</returns>
        EventInfo Add(EventInfo item);

        /// <summary>
        /// Updates an existing event using an object EventEntity
        /// </summary>
        /// <param name="item">EventEntity</param>
        /// <returns>Old even</returns>
        EventInfo Update(EventInfo item);

        /// <summary>
        /// Delete event
        /// </summary>
        /// <param name="id">Event identity</param>
        void Delete(int id);

        /// <summary>
        /// Gets an object EventEntity from the DB
        /// </summary>
        /// <param name="id">Identity of event</param>
        /// <returns>EventInfo</returns>
        EventInfo GetObject(int id);

        /// <summary>
        /// Re Open a event
        /// </summary>
        /// <param name="id">Event identity</param>
        /// <returns>Event type</returns>
        EventInfo ReOpen(int id);

        /// <summary>
        /// Returns a List of EventEntity objects
        /// </summary>
        /// <returns>List of EventEntity</returns>
        List<EventInfo> List(int? projectId = null, EventType? type = null, int? serviceId = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.history);

        /// <summary>
        /// Returns a List of EventEntity objects
        /// depending on the filters passed as parameters
        /// </summary>
        /// <param name="text">Text to search</param>
        /// <param name="projectId">Project Identifier.</param>
        /// <param name="type">Event Type.</param>
        /// <param name="serviceId">Service Identifier.</param>
        /// <param name="pageinfo"> Type PageInfo</param>
        /// <returns>List of EventEntity</returns>        
        List<EventInfo> Search(string text, int? projectId = null, EventType? type = null, int? serviceId = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.history);

        /// <summary>
        /// Returns a List of EventEntity objects
        /// depending on the filters passed as parameters
        /// </summary>
        /// <param name="lstItem">Condition to search <see cref="List{SearchCondition}"/></param>
        /// <param name="projectId">Project Identifier.</param>
        /// <param name="type">Event Type.</param>
        /// <param name="serviceId">Service Identifier.</param>
        /// <param name="pageinfo">PageInfo</param>
        /// <returns>List of EventEntity</returns>
        List<EventInfo> Search(List<SearchCondition> lstItem, int? projectId = null, EventType? type = null, int? serviceId = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.history);

        /// <summary>
        /// Returns a List of EventEntity objects
        /// depending on the filters passed as parameters
        /// </summary>
        /// <param name="viewId"> View identifier.</param>
        /// <param name="projectId">Project Identifier.</param>
        /// <param name="type">Event Type.</param>
        /// <param name="serviceId">Service Identifier.</param>
        /// <param name="pageinfo">PageInfo</param>
        /// <returns>List of EventEntity</returns>  
        List<EventInfo> View(int viewId, int? projectId = null, EventType? type = null, int? serviceId = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.history);

        /// <summary>
        /// Searches events by name.
        /// </summary>
        /// <param name="filter">Event Name</param>
        /// <returns>List of events</returns>
        List<EventInfo> SearchnoParent(string filter, int projectId, int parentId, int relationId);

        /// <summary>
        /// Searches events by name.
        /// </summary>
        /// <param name="filter">Event Name</param>
        /// <returns>List of events</returns>
        List<EventInfo> SearchnoChild(string filter, int projectId, int childId, int relationId);

        /// <summary>
        /// Searches events by name.
        /// </summary>
        /// <param name="filter">Event Name</param>
        /// <returns>List of events</returns>
        List<EventInfo> SearchnoCI(string filter, int projectId, int ciId, int relationId);

        /// <summary>
        /// Searches events by name.
        /// </summary>
        /// <param name="filter">Event Name</param>
        /// <returns>List of events</returns>
        List<EventInfo> SearchnoItem(string filter, int projectId, int itemId, int relationId);

        /// <summary>
        /// Execute a scheduled event
        /// </summary>
        /// <param name="scheduleId">Schedule identifier</param>
        void Process(int scheduleId);

        /// <summary>
        /// Set all rules for the Children Assets
        /// </summary>
        /// <param name="id">Parent identity.</param>
        /// <param name="relationTypeId">Relation type identity.</param>
        /// <returns>List of rules Children assets. <see cref="List{EventOpenedInfo}"/></returns>
        List<EventOpenedInfo> ListbyChildRules(int id, int relationTypeId);

        /// <summary>
        /// Set all rules for the parents Assets
        /// </summary>
        /// <param name="id">Identificador del padre.</param>
        /// <param name="relationTypeId">Identificador del tipo de relación.</param>
        /// <returns>List of rules Parent assets. <see cref="List{EventOpenedInfo}"/></returns>
        List<EventOpenedInfo> ListbyParentRules(int id, int relationTypeId);

        /// <summary>
        /// Set all rules for the Request associated.
        /// </summary>
        /// <param name="itemId">Parent identity.</param>
        /// <param name="relationTypeId">Relation type identity.</param>
        /// <returns>List of rules Request. <see cref="List{EventOpenedInfo}"/></returns>
        List<EventOpenedInfo> ListbyItemRules(int itemId, int relationTypeId);

        /// <summary>
        /// Set all rules for the Request associated.
        /// </summary>
        /// <param name="cIId">Parent identity.</param>
        /// <param name="relationTypeId">Relation type identity.</param>
        /// <returns>List of rules Request. <see cref="List{EventOpenedInfo}"/></returns>
        List<EventOpenedInfo> ListbyCIRules(int cIId, int relationTypeId);

        /// <summary>
        /// Process to delete correlation
        /// </summary>
        /// <param name="id"> Event identity </param>
        /// <returns> Text of correlation <see cref="string"/></returns>   
        string DeleteCorrelation(int id);

        /// <summary>
        /// List of events Config
        /// </summary>
        /// <param name="projectId"> Project identity </param>
        /// <returns> List of events config <see cref="List{EventConfigInfo}"/></returns>
        List<EventConfigInfo> ListbyConfigbyProject(int projectId);

        /// <summary>
        /// Process to add CI to event opened
        /// </summary>
        /// <param name="eventId"> Event identity </param>
        /// <param name="ciId"> Ci identity </param>
        /// <param name="relationId"> Relation identity </param>
        void AddCI(int eventId, int ciId, int relationId);

        /// <summary>
        /// Process to delete CI from a event opened
        /// </summary>    
        /// <param name="eventId"> Event identity </param>
        /// <param name="ci"> Ci identity </param>
        /// <param name="relationId"> Relation identity </param>
        void DeleteCI(int eventId, int ci, int relationId);

        /// <summary>
        /// To add a event to a event opened
        /// </summary>
        /// <param name="parentId"> Parent event identity </param>
        /// <param name="childId"> Child event identity </param>
        /// <param name="relationId"> Relation type identity </param>
        void AddEvent(int parentId, int childId, int relationId);

        /// <summary>
        /// To delete a event to a event opened
        /// </summary>
        /// <param name="parentId"> Parent event identity </param>
        /// <param name="childId"> Child event identity </param>
        /// <param name="relationId"> Relation type identity </param>
        void DeleteEvent(int parentId, int childId, int relationId);

        /// <summary>
        /// To add a item to a event opened
        /// </summary>
        /// <param name="eventId"> Event identity </param>
        /// <param name="itemId"> Item identity </param>
        /// <param name="relationId"> Relation identity </param>
        void AddItem(int eventId, int itemId, int relationId);

        /// <summary>
        /// To delete a item to a event opened
        /// </summary>
        /// <param name="eventId"> Event identity </param>
        /// <param name="itemId"> Item identity </param>
        /// <param name="relationId"> Relation identity </param>
        void DeleteItem(int eventId, int itemId, int relationId);

        /// <summary>
        /// To get a event config
        /// </summary>
        /// <param name="id"> Event identity </param>
        /// <returns> Event Config information <see cref="EventConfigInfo"/></returns>
        EventConfigInfo GetConfig(int id);

        /// <summary>
        /// To add a correlation to a event
        /// </summary>
        /// <param name="condition">Condition search</param>
        /// <param name="parentId"> Identity parent </param>
        /// <param name="connector"> Connector </param>
        /// <returns> correlation <see cref="string"/></returns>
        string AddCorrelation(SearchCondition condition, int? parentId = null, string connector = null);

        /// <summary>
        /// List of events by Child
        /// </summary>
        /// <param name="id"> Child identity </param>
        /// <param name="relationTypeId"> Relation type identity </param>
        /// <returns> List of events by Child <see cref="List{EventInfo}"/></returns> 
        List<EventInfo> ListbyChild(int id, int relationTypeId, RepositoryType repository = RepositoryType.history);

        /// <summary>
        /// List of events by Parent
        /// </summary>
        /// <param name="id"> Parent identity </param>
        /// <param name="relationTypeId"> Relation type identity </param>
        /// <returns> List of events by Parent <see cref="List{EventInfo}"/></returns>
        List<EventInfo> ListbyParent(int id, int relationTypeId, RepositoryType repository = RepositoryType.history);

        /// <summary>
        /// To delete a event config
        /// </summary>
        /// <param name="id"> Event identity </param>
        void DeleteConfig(int id);

        /// <summary>
        /// To update a event config
        /// </summary>
        /// <param name="item"> Information of event <see cref="EventConfigInfo"/></param>
        void UpdateConfig(EventConfigInfo item);

        /// <summary>
        /// To update a correlation
        /// </summary>
        /// <param name="id"> Event identity </param>
        /// <param name="text"> Correlation text </param>
        /// <returns> correlation <see cref="string"/></returns>   
        string UpdateCorrelations(int id, string text);

        /// <summary>
        /// List of events by CI
        /// </summary>
        /// <param name="cIId"> Ci identity </param>
        /// <param name="relationTypeId"> Relation type identity </param>
        /// <returns> List of events by CI <see cref="List{EventInfo}"/></returns> 
        List<EventInfo> ListbyCI(int cIId, int relationTypeId, RepositoryType repository = RepositoryType.history);

        /// <summary>
        /// List of events by Item
        /// </summary>
        /// <param name="itemId"> Item identity </param>
        /// <param name="relationTypeId"> Relation type identity </param> 
        /// <returns> List of events by Item <see cref="List{EventInfo}"/></returns>
        List<EventInfo> ListbyItem(int itemId, int relationTypeId, RepositoryType repository = RepositoryType.history);

        /// <summary> 
        /// To add a event config
        /// </summary>
        /// <param name="item"> Information of event config  <see cref="EventConfigInfo"/></param>
        void AddConfig(EventConfigInfo item);

        /// <summary> 
        /// To update a correlation
        /// </summary>
        /// <param name="condition"> Condition of the correlation <see cref="SearchCondition"/></param>
        /// <returns> correlation <see cref="string"/></returns>  
        string UpdateCorrelation(SearchCondition condition);

        /// <summary>
        /// To get list of correlations
        /// </summary>
        /// <param name="eventId"> Event identity </param>
        /// <returns> List of correlations <see cref="List{SearchCondition}"/></returns> 
        List<SearchCondition> ListCorrelations(int eventId);

        /// <summary>
        /// To get item of event
        /// </summary> 
        /// <param name="identityEvent"> Event identity </param>
        /// <returns> Item Information <see cref="ItemInfo"/></returns> 
        ItemInfo GetObjectfromEvent(int identityEvent);

        /// <summary>
        /// To verify if correlations is valid
        /// </summary>
        /// <param name="text"> Correlation text </param>
        /// <param name="type"> Object type </param>
        void ValidateCorrelations(string text, RenlazaType type);

        /// <summary>
        /// Export counterpart of List. It takes the same optional filters with the same defaults:
        /// no project, type or service filter, no paging, and the history repository. Results come
        /// back only through the caller's output stream, since nothing is returned. A null filter
        /// means the call exports whatever List would return for the same arguments. Keep the two
        /// parameter lists in step so both give the same result set for the same filters.
        /// </summary>
        void ListExport(Stream output, int? projectId = null, EventType? type = null, int? serviceId = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.history);

        /// <summary>
        /// Export counterpart of the text Search overload. Note that output comes first and text
        /// second, so positional arguments copied from a Search call shift by one. Pass them by
        /// name when changing calls. The remaining filters keep the Search defaults, including the
        /// history repository. As with ListExport, the method returns nothing and leaves the stream
        /// to the caller.
        /// </summary>
        void SearchExport(Stream output, string text, int? projectId = null, EventType? type = null, int? serviceId = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.history);
        /// <summary>
        /// Reads events from the caller's input stream. Unlike Add, it returns no EventInfo, so
        /// callers do not get the identities of created events and must query again through List or
        /// Search if they need them. projectId is optional and defaults to null. There is no
        /// repository parameter, unlike the list, search and export methods above.
        /// </summary>
        void Import(Stream input, int? projectId = null);
    }
}
