using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Interfaces
{
    /// <summary>
    /// Most members come in pairs: one nullable project and type, or arrays of project ids and
    /// types. A call that passes only defaults, or a bare null, can then match two overloads, which
    /// is a compile error, so name the parameter or pass a typed value. ListbyParent and
    /// ListbyChild called with only an id resolve to their RenlazaType[] overload. Given a second
    /// int argument, they resolve to the relationTypeId overload rather than the single-type one,
    /// because only the constant 0 converts implicitly to an enum.
    /// </summary>
    public interface IItems
    {

        ItemInfo Add(ItemInfo item);
        /// <summary>
        /// Adiciona un caso con datos importados
        /// </summary>
        /// <param name="item"> Caso a agregar </param>
        /// <returns> Caso creado </returns>
        ItemInfo AddImport(ItemInfo item, int projectId);
        /// <summary>
        /// Update and UpdateImport mirror Add and AddImport. The import variants take the project
        /// id as a separate argument instead of reading it from the item.
        /// </summary>
        ItemInfo Update(ItemInfo item);
        /// <summary>
        /// Adiciona el caso con información histórica
        /// </summary>
        /// <param name="item"> Caso a agregar</param>
        /// <returns> Caso creado </returns>
        ItemInfo UpdateImport(ItemInfo item, int projectId);
        void Delete(int id);
        ItemInfo GetObject(int id);

        string GetDescription(int id);

        ItemInfo GetResponsible(int id);

        ItemInfo GetState(int id);

        /// <summary>
        /// Each Count member takes the same project, type and repository filters as its matching
        /// list member, minus PageInfo. Passing identical values gives the total behind a paged
        /// list.
        /// </summary>
        int CountList(int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.WorkItem);
        int CountSearch(List<SearchCondition> lstItem, int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.WorkItem);
        /// <summary>
        /// CountSearch(null) matches both the condition-list overload and this text overload and
        /// will not compile. Cast the null or pass a typed variable.
        /// </summary>
        int CountSearch(string text, int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.WorkItem);
        int CountView(int viewId, int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// List() with no arguments, or with only named paging or repository arguments, matches
        /// both this overload and the array overload below. Name projectId or projectIds to pick
        /// one. List(5) is unambiguous, since an int converts to int? but not to int[].
        /// </summary>
        List<ItemInfo> List(int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        /// <summary>
        /// Only a single project and type are accepted here. There is no array form of ListBasic.
        /// </summary>
        List<ItemInfo> ListBasic(int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        List<ItemInfo> List(int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        /// <summary>
        /// Passing only the condition list matches this overload and the array overload below, and
        /// will not compile. A bare null first argument also matches the text and expression
        /// overloads.
        /// </summary>
        List<ItemInfo> Search(List<SearchCondition> lstItem, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        List<ItemInfo> Search(List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        /// <summary>
        /// Search("text") with nothing else matches this overload and the array overload, so name
        /// projectId or projectIds. SearchBasic has only this single-project form.
        /// </summary>
        List<ItemInfo> Search(string text, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        List<ItemInfo> SearchBasic(string text, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        List<ItemInfo> Search(string text, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        /// <summary>
        /// View(viewId) alone resolves here, because every other View overload needs a condition
        /// list. View(viewId, null) matches three overloads and will not compile.
        /// </summary>
        List<ItemInfo> View(int viewId, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        List<ItemInfo> ViewBasic(int viewId, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        List<ItemInfo> ViewIntermediate(int viewId, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        /// <summary>
        /// ViewBasic(viewId, conditions) matches both this overload and the text overload below. A
        /// third argument typed int[] picks this one and a string picks the text one, while a bare
        /// null third argument is still ambiguous.
        /// </summary>
        List<ItemInfo> ViewBasic(int viewId, List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Unlike View and ViewBasic, ViewIntermediate has no text overload, so a call with only a
        /// view id and a condition list resolves here.
        /// </summary>
        List<ItemInfo> ViewIntermediate(int viewId, List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        /// <summary>
        /// This is the only ViewBasic form that combines a view, search conditions and free text.
        /// </summary>
        List<ItemInfo> ViewBasic(int viewId, List<SearchCondition> lstCond, string text = null, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        /// <summary>
        /// View(viewId, conditions) matches this overload and the text overload below. The third
        /// argument's type, int[] or string, selects between them.
        /// </summary>
        List<ItemInfo> View(int viewId, List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        List<ItemInfo> View(int viewId, List<SearchCondition> lstCond, string text = null, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// The leading int? here is a project id. The ListbyClient overload whose leading int? is a
        /// client id also accepts ListbyClient(5), so that call will not compile. Pass a
        /// RenlazaType? second, or name the argument.
        /// </summary>
        List<ItemInfo> ListbyClient(int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        /// <summary>
        /// ListbyClient() with no arguments resolves only here, since the other two overloads each
        /// require a leading int?.
        /// </summary>
        List<ItemInfo> ListbyClient(int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        /// <summary>
        /// SearchbyClient(conditions) alone resolves to the array overload below, because this one
        /// requires projectId. A bare null second argument matches both and will not compile.
        /// </summary>
        List<ItemInfo> SearchbyClient(List<SearchCondition> lstItem, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        List<ItemInfo> SearchbyClient(List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        /// <summary>
        /// SearchbyClient(text, 5) matches this overload and the one whose second parameter is a
        /// client id. Name the argument to choose. SearchbyClient(text) alone resolves to the array
        /// overload below.
        /// </summary>
        List<ItemInfo> SearchbyClient(string text, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);
        List<ItemInfo> SearchbyClient(string text, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// ListCountClient offers only the single-project form. Its counts line up with the
        /// ListbyClient and SearchbyClient overloads that take int?, not with the array forms.
        /// ListCountClient() resolves here, and ListCountClient(null) matches all three overloads.
        /// </summary>
        int ListCountClient(int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.WorkItem);
        int ListCountClient(List<SearchCondition> lstItem, int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.WorkItem);
        int ListCountClient(string text, int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// The overload without statusId takes the item id alone. The one with statusId takes it as
        /// a further filter.
        /// </summary>
        bool HasPendingTask(int itemId, int statusId);
        bool HasPendingTask(int itemId);
        /// <summary>
        /// Lista los Items cerrados sin encuesta de servicio
        /// </summary>
        /// <returns> Lista de casos cerrados sin encuesta </returns>
        List<ItemInfo> ListPendSurvey(int? projectId, RenlazaType? type);

        /// <summary>
        /// Lista las tareas cronogramadas de usuario
        /// </summary>
        /// <param name="projectId"> Id del proyecto </param>
        /// <returns> Lista de tareas cronogramadas </returns>
        List<ItemInfo> ListFSCbyUser(int? projectId, PageInfo pageinfo = null);

        /// <summary>
        /// Lista las tareas cronogramadas de usuario filtradas por fecha
        /// </summary>
        /// <param name="projectId"> Id del proyecto </param>
        /// <param name="startTime"> Inicio del rango de la consulta </param>
        /// <param name="endTime"> Fin del rango de la consulta </param>
        /// <returns> Lista de tareas cronogramadas </returns>
        List<ItemInfo> ListFSCbyUser(int? projectId, DateTime startTime, DateTime endTime, PageInfo pageinfo = null);

        /// <summary>
        /// Lista las tareas cronogramadas
        /// </summary>
        /// <param name="projectId"> Id del proyecto </param>
        /// <returns> Lista de tareas cronogramadas </returns>
        List<ItemInfo> ListFSC(int? projectId, PageInfo pageinfo = null);

        /// <summary>
        /// Lista las tareas cronogramadas
        /// </summary>
        /// <param name="projectId"> Id del proyecto </param>
        /// <param name="startTime"> Inicio del rango de la consulta </param>
        /// <param name="endTime"> Fin del rango de la consulta </param>
        /// <returns> Lista de tareas cronogramadas </returns>
        List<ItemInfo> ListFSC(int? projectId, DateTime startTime, DateTime endTime, PageInfo pageinfo = null);

        bool ConvertItem(ItemInfo item, RenlazaType newType);

        /// <summary>
        /// Unlike the Export members, which write to a caller-supplied Stream, both ExportIcs
        /// overloads return the whole calendar as one string. Memory use grows with the number of
        /// items exported.
        /// </summary>
        string ExportIcs(int itemId);

        /// <summary>
        /// This is the range form, keyed by project and a start and end time. It differs from the
        /// single-item form by arity, so the two never clash.
        /// </summary>
        string ExportIcs(int projectId, DateTime startTime, DateTime endTime);

        /// <summary>
        /// For item-to-item links the parent id comes first and the child id second, and swapping
        /// them reverses the link. DeleteItem and UpdateItem take the same three ids in the same
        /// order. The other Add and Delete members take the case id first, the linked event,
        /// article or CI second, and the relation id last.
        /// </summary>
        void AddItem(int parentId, int childId, int relationId);
        void AddEvent(int itemId, int eventId, int relationId);
        void AddArticle(int itemId, int articleId, int relationId);
        void AddCI(int itemId, int ciId, int relationId);
        void DeleteItem(int parentId, int childId, int relationId);
        void DeleteArticle(int itemId, int articleId, int relationId);
        void DeleteCI(int itemId, int ciId, int relationId);
        void DeleteEvent(int itemId, int eventId, int relationId);

        /// <summary>
        /// Lista los casos abiertos por el id de artículo
        /// </summary>
        /// <param name="articleId">id del articulo </param>
        /// <param name="relationTypeId">id del tipo de asociación</param>
        /// <returns>lista de casos </returns>
        List<ItemOpened> ListbyArticleRules(int articleId, int relationTypeId);

        /// <summary>
        /// Lista los casos abiertos por el id de un servicio
        /// </summary>
        /// <param name="serviceId">id del servicio </param>
        /// <returns>lista de casos </returns>
        List<ItemOpened> ListbyServiceRules(int serviceId);

        /// <summary>
        /// Lista los casos abiertos por el id de un caso padre
        /// </summary>
        /// <param name="id"> id del caso hijo </param>
        /// <param name="relationTypeId">id del tipo de asociación</param>
        /// <returns>lista de casos </returns>
        List<ItemOpened> ListbyChildRules(int id, int relationTypeId);

        /// <summary>
        /// Lista los casos abiertos por el id de un caso hijo
        /// </summary>
        /// <param name="id"> id del caso padre </param>
        /// <param name="relationTypeId">id del tipo de asociación</param>
        /// <returns>lista de casos </returns>
        List<ItemOpened> ListbyParentRules(int id, int relationTypeId);

        /// <summary>
        /// Lista los casos abiertos por el id de un evento
        /// </summary>
        /// <param name="eventId">id del evento </param>
        /// <param name="relationTypeId">id del tipo de asociación</param>
        /// <returns>lista de casos </returns>
        List<ItemOpened> ListbyEventRules(int eventId, int relationTypeId);

        /// <summary>
        /// Lista los casos abiertos por el id de un CI
        /// </summary>
        /// <param name="cIId">id el CI </param>
        /// <param name="relationTypeId">id del tipo de asociación</param>
        /// <returns>lista de casos </returns>
        List<ItemOpened> ListbyCIRules(int cIId, int relationTypeId);

        /// <summary>
        /// Lista los casos sin artículo asociado por asunto
        /// </summary>
        /// <param name="filter"> asunto para la busqueda </param>
        /// <param name="projectId"> id del proyecto al que pertenecen los casos </param>
        /// <param name="articleId">id del artículo </param>
        /// <param name="targetType"> tipo del caso</param>
        /// <returns>lista de casos </returns>
        List<ItemInfo> SearchnoArticle(string filter, int projectId, int articleId, int relationId, RenlazaType targetType);
        /// <summary>
        /// Lista los casos sin evento por asunto
        /// </summary>
        /// <param name="filter"> asunto para la busqueda </param>
        /// <param name="projectId"> id del proyecto al que pertenecen los casos </param>
        /// <param name="eventId">id del evento </param>
        /// <param name="targetType"> tipo del caso</param>
        /// <returns>lista de casos </returns>
        List<ItemInfo> SearchnoEvent(string filter, int projectId, int eventId, int relationId, RenlazaType targetType);

        /// <summary>
        /// Lista los casos sin hijo por asunto
        /// </summary>
        /// <param name="filter"> asunto para la busqueda </param>
        /// <param name="projectId"> id del proyecto al que pertenecen los casos </param>
        /// <param name="itemId"> id del caso padre</param>
        /// <param name="targetType"> tipo del caso</param>
        /// <returns>lista de casos </returns>
        List<ItemInfo> SearchnoChild(string filter, int projectId, int itemId, int relationId, RenlazaType targetType);

        /// <summary>
        /// Lista los casos sin padre por asunto
        /// </summary>
        /// <param name="filter"> asunto para la busqueda </param>
        /// <param name="projectId"> id del proyecto al que pertenecen los casos </param>
        /// <param name="itemId"> id del caso hijo</param>
        /// <param name="targetType"> tipo del caso</param>
        /// <returns>lista de casos </returns>
        List<ItemInfo> SearchnoParent(string filter, int projectId, int itemId, int relationId, RenlazaType targetType);

        /// <summary>
        /// Lista los casos sin CI asociado por asunto
        /// </summary>
        /// <param name="filter"> asunto para la busqueda </param>
        /// <param name="projectId"> id del proyecto al que pertenecen los casos </param>
        /// <param name="ciId">id del CI </param>
        /// <param name="targetType"> tipo del caso</param>
        /// <returns>lista de casos </returns>
        List<ItemInfo> SearchnoCI(string filter, int projectId, int ciId, int relationId, RenlazaType targetType);

        /// <summary>
        /// Lista los casos vinculados a un artículo de la base de conocimiento
        /// </summary>
        /// <param name="articleId">id del artículo</param>
        /// <param name="relationTypeId">tipo de vínculo</param>
        /// <param name="repository">repositorio</param>
        /// <returns>lista de casos</returns>
        List<ItemInfo> ListbyArticle(int articleId, int relationTypeId, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos por tipo de origen de caso (Item-Padre) y tipo de destino (Item-Hijo)
        /// </summary>
        /// <param name="sourceType">Tipo de origen</param>
        /// <param name="targetType">Tipo de destino</param>
        /// <param name="projectId">Id de proyecto</param>
        /// <returns></returns>
        List<ItemInfo> ListbyTypes(RenlazaType sourceType, RenlazaType targetType, int projectId);

        /// <summary>
        /// Lista los casos asociados a un caso de un proyecto
        /// </summary>
        /// <param name="id">id del caso</param>
        /// <param name="relationTypeId">tipo de relación</param>
        /// <param name="repository">repositorio</param>
        /// <returns>Lista de casos asociados a un caso padre</returns>
        List<ItemInfo> ListbyParent(int id, int relationTypeId, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos asociados a un evento por el cual fue generado/procesado el caso
        /// </summary>
        /// <param name="eventId">id del evento</param>
        /// <param name="relationTypeId">tipo de relación</param>
        /// <param name="repository">repositorio</param>
        /// <returns>Lista de casos asociados a un evento</returns>
        List<ItemInfo> ListbyEvent(int eventId, int relationTypeId, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos hijos de un caso de un proyecto
        /// </summary>
        /// <param name="id">id del caso</param>
        /// <param name="relationTypeId">tipo de relación</param>
        /// <param name="repository">repositorio</param>
        /// <returns>Lista de casos hijos de un caso padre</returns>
        List<ItemInfo> ListbyChild(int id, int relationTypeId, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos vinculados a un CI del catálogo de CMDB
        /// </summary>
        /// <param name="cIId">Id del CI</param>
        /// <param name="relationTypeId">tipo de vínculo</param>
        /// <param name="repository">repositorio</param>
        /// <returns>lista de casos</returns>
        List<ItemInfo> ListbyCI(int cIId, int relationTypeId, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Actualiza la relación entre casos
        /// </summary>
        /// <param name="parentId">Id del caso padre</param>
        /// <param name="childId">Id del caso hijo</param>
        /// <param name="relationId">Id de la relacion</param>
        void UpdateItem(int parentId, int childId, int relationId);

        /// <summary>
        /// Reabre un caso cerrado o cancelado
        /// </summary>
        /// <param name="id">Id del caso a reabrir</param>
        /// <returns></returns>
        int? ReOpen(int id);

        /// <summary>
        /// Agregar un registro de tiempo por trabajo a un caso
        /// </summary>
        /// <param name="itemId">Id del caso</param>
        /// <param name="userId">Id del agente que realiza la actividad</param>
        /// <param name="effort">Tiempo consumido para este registro</param>
        void AddAccounting(int itemId, int userId, double effort);

        /// <summary>
        /// This overload returns an ItemInfo, whereas the itemId, userId and effort overload
        /// returns nothing. Use this one when the caller needs the resulting item.
        /// </summary>
        ItemInfo AddAccounting(ItemAccountingInfo accounting);

        /// <summary>
        /// Enrutar un caso
        /// </summary>
        /// <param name="routing">Información del enrutamiento</param>
        void Route(RoutingManualInfo routing);

        /// <summary>
        /// Enruta un caso
        /// </summary>
        /// <param name="routing">Información del enrutamiento</param>
        /// <param name="configs">Información del enrutamiento de configuración del caso </param>
        void Route(RoutingInfo routing, List<RoutingConfigInfo> configs);

        /// <summary>
        /// Consultar ítems relacionados
        /// </summary>
        /// <param name="item">información del ítem</param>
        /// <returns>Cantidad de ítems relacionados</returns>
        int CountCaseMatch(ItemInfo item, RenlazaType type);

        /// <summary>
        /// Consultar ítems relacionados con paginación
        /// </summary>
        /// <param name="item">información del ítem</param>
        /// <param name="repository">Indica de donde se realiza la consulta</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <returns>Lista de ítems relacionados</returns>
        List<ItemInfo> ListCaseMatch(ItemInfo item, RenlazaType type, RepositoryType repository = RepositoryType.WorkItem, PageInfo pageinfo = null);

        /// <summary>
        /// Lista los casos relacionados con un padre
        /// </summary>
        /// <param name="id">Id del padre</param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="repository">Indica de donde se realiza la consulta</param>
        /// <returns>Lista los casos relacionados</returns>
        List<ItemInfo> ListbyParent(int id, RenlazaType type, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Listar casos teniendo un caso padre
        /// </summary>
        /// <param name="parentId">Id del caso padre</param>
        /// <param name="type">Los tipos de caso a filtrar (NULL = todos)</param>
        /// <param name="repository">Los repositorios a consultar (NULL = ambos)</param>
        /// <returns>Lista de hijos</returns>
        List<ItemInfo> ListbyParent(int parentId, RenlazaType[] type = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos hijo de un padre
        /// </summary>
        /// <param name="id">id del padre</param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="repository">Indica de donde se realiza la consulta</param>
        /// <returns>Lista los casos hijo</returns>
        List<ItemInfo> ListbyChild(int id, RenlazaType type, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Listar casos teniendo un caso hijo
        /// </summary>
        /// <param name="childId">Id del caso hijo</param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="repository">Indica de donde se realiza la consulta</param>
        /// <returns>Lista de padres</returns>
        List<ItemInfo> ListbyChild(int childId, RenlazaType[] type = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Listar casos por id de un artículo de la base de conocimiento
        /// </summary>
        /// <param name="articleId">id del artículo</param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="repository">Indica de donde se realiza la consulta</param>
        List<ItemInfo> ListbyArticle(int articleId, RenlazaType type, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos por CI
        /// </summary>
        /// <param name="cIId">Id del CI</param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="repository">Indica de donde se realiza la consulta</param>
        List<ItemInfo> ListbyCI(int cIId, RenlazaType type, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Exportar un inventario de casos
        /// </summary>
        /// <param name="output">Flujo de salida de datos</param>
        /// <param name="projectId">Identificador del proyecto (NULL = Todos)</param>
        /// <param name="type">Tipo de caso (NULL = Todos)</param>
        /// <param name="pageinfo">Informaci?n de paginacion (NULL = Todos)</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        void ListExport(Stream output, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Exportar un inventario de casos
        /// </summary>
        /// <param name="output">Flujo de salida de datos</param>
        /// <param name="text">Asunto de caso</param>
        /// <param name="projectId">Identificador del proyecto (NULL = Todos)</param>
        /// <param name="type">Tipo de caso (NULL = Todos)</param>
        /// <param name="pageinfo">Informaci?n de paginacion (NULL = Todos)</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        void SearchExport(Stream output, string text, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Exportar un inventario de casos
        /// </summary>
        /// <param name="output">Flujo de salida de datos</param>
        /// <param name="viewId">Identificador de una vista</param>
        /// <param name="projectId">Identificador del proyecto (NULL = Todos)</param>
        /// <param name="type">Tipo de caso (NULL = Todos)</param>
        /// <param name="pageinfo">Informaci?n de paginacion (NULL = Todos)</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        void ViewExport(Stream output, int? viewId = null, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Importar casos 
        /// </summary>
        /// <param name="input">Flujo de entrada de datos</param>
        /// <param name="projectId">Identificador del proyecto (NULL = Todos)</param>
        /// <param name="type">Tipo de caso (NULL = Todos)</param>
        void Import(Stream input, int? projectId = null, RenlazaType? type = null);

        /// <summary>
        /// Lista los casos por empleado solicitante
        /// </summary>
        /// <param name="clientId">Id del cliente</param>
        /// <param name="projectIds">Lista de proyectos del empleado solicitante</param>
        /// <param name="types">Tipos de caso</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        /// <returns>Lista de casos</returns>
        List<ItemInfo> ListbyClient(int? clientId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Busca los casos por empleado solicitante
        /// </summary>
        /// <param name="text">Asunto del caso</param>
        /// <param name="clientId">Id del cliente</param>
        /// <param name="projectIds">Lista de proyectos del empleado</param>
        /// <param name="types">Tipos de casos</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        /// <returns>Lista de casos por búsqueda y empleado solicitante</returns>
        List<ItemInfo> SearchbyClient(string text, int? clientId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos por compañía del empleado
        /// </summary>
        /// <param name="companyId">Id de compañía</param>
        /// <param name="projectIds">Lista de proyectos del empleado solicitante</param>
        /// <param name="types">Tipos del caso</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        /// <returns>Lista de casos por compañía</returns>
        List<ItemInfo> ListbyCompany(int? companyId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos por empleado solicitante
        /// </summary>
        /// <param name="text">Texto de búsqueda</param>
        /// <param name="companyId">Id de compañía</param>
        /// <param name="projectIds">Lista de proyectos del empleado</param>
        /// <param name="types">Tipos de casos</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        /// <returns>Liata de casos por compañía del empleado</returns>
        List<ItemInfo> SearchbyCompany(string text, int? companyId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos asociados a un ci
        /// </summary>
        /// <param name="ciId">Id del ci</param>
        /// <param name="projectIds">Lista de proyectos</param>
        /// <param name="types">Tipos de casos</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        /// <returns>Lista de casos asociados a un ci</returns>
        List<ItemInfo> ListbyCI(int? ciId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos asociados a un ci por asunto
        /// </summary>
        /// <param name="text">Asunto del caso</param>
        /// <param name="ciId">Id del ci</param>
        /// <param name="projectIds">Lista de proyectos</param>
        /// <param name="types">Tipo de casos</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        /// <returns>Lista de casos asociados a un ci por asunto</returns>
        List<ItemInfo> SearchbyCI(string text, int? ciId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Método para realizar una búsqueda y retornar la cantidad de casos vinculdos a un CI
        /// </summary>
        /// <param name="projectId">Id del Proyecto</param>
        /// <param name="regType">Tipo de regsitro</param>
        /// <param name="pageinfo">PageInfo</param>
        /// <param name="repository">Repositorio</param>
        /// <returns>Retorna los casos con la cantidad de CIs</returns>
        List<CIItemOpenedInfo> ListwithCIs(int projectId, RenlazaType regType, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);


        /// <summary>
        /// Lista los casos asociados a un ci
        /// </summary>
        /// <param name="ciId">Id del ci</param>
        /// <param name="projectId"> Identificador del proyecto </param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        /// <returns>Lista de casos asociados a un ci</returns>
        List<ItemInfo> ListbyCIBasic(int? ciId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Exportar los casos asociados a un ci
        /// </summary>
        /// <param name="output">Flujo de salida de datos</param>
        /// <param name="ciId">Id del ci</param>
        /// <param name="projectId">Id del Proyecto</param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        void ListbyCIExport(Stream output, int? ciId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos por empleado solicitante
        /// </summary>
        /// <param name="clientId">Id del cliente</param>
        /// <param name="projectId">Identificador del proyecto </param>
        /// <param name="type">Tipos de caso</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        /// <returns>Lista de casos</returns>
        List<ItemInfo> ListbyClientBasic(int? clientId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Exportar los casos por empleado solicitante
        /// </summary>
        /// <param name="output">Flujo de salida de datos</param>
        /// <param name="clientId">Id del cliente</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipos de caso</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        void ListbyClientExport(Stream output, int? clientId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Lista los casos según criterios de empleado solicitante
        /// </summary>
        /// <param name="companyId">Id de la compañía</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo del caso</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        /// <returns>Lista de casos por criterios y compañía del empleado solicitante</returns>
        List<ItemInfo> ListbyCompanyBasic(int? companyId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Exporta los casos según criterios de empleado solicitante
        /// </summary>
        /// <param name="output">Flujo de datos de salida</param>
        /// <param name="companyId">Id de la compañía</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="pageinfo">Información de paginación</param>
        /// <param name="repository">Repositorio a consultar (NULL = Caso completo)</param>
        void ListbyCompanyExport(Stream output, int? companyId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Only expression lambdas convert to Expression&lt;Func&lt;ItemInfo, bool&gt;&gt;, so a
        /// block-bodied lambda will not compile here. Search(x =&gt; ...) with no other argument
        /// matches both expression overloads, so name projectId or projectIds.
        /// </summary>
        List<ItemInfo> Search(Expression<Func<ItemInfo, bool>> filter, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// Only this expression overload takes an AccessLevel, defaulting to Edit. Calls through
        /// the single-project overload above cannot choose the level.
        /// </summary>
        List<ItemInfo> Search(Expression<Func<ItemInfo, bool>> filter, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.WorkItem, AccessLevel level = AccessLevel.Edit);

        /// <summary>
        /// Neither CountGroup overload takes PageInfo. Each returns one count per distinct key
        /// produced by keySelector. The result is a Dictionary, which cannot hold a null key, so a
        /// selector result of null has no entry to be counted under.
        /// </summary>
        Dictionary<TSelectorType, int> CountGroup<TSelectorType>(Expression<Func<ItemInfo, TSelectorType>> keySelector, int viewId, List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, RepositoryType repository = RepositoryType.WorkItem);

        /// <summary>
        /// This is the same grouping as above, but filtered by an expression instead of a view id
        /// and condition list.
        /// </summary>
        Dictionary<TSelectorType, int> CountGroup<TSelectorType>(Expression<Func<ItemInfo, TSelectorType>> keySelector, Expression<Func<ItemInfo, bool>> filter, int[] projectIds = null, RenlazaType[] types = null, RepositoryType repository = RepositoryType.WorkItem);

        List<ItemInfo> CountByGroup<TSelectorType>(Expression<Func<ItemInfo, TSelectorType>> keySelector, int viewId, List<SearchCondition> lstItem, GroupingProperty grouping, Board board, int[] projectIds = null, RenlazaType[] types = null, RepositoryType repository = RepositoryType.WorkItem);

    }
}
