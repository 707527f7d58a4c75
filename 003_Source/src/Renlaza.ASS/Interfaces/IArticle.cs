using System.Collections.Generic;
using System.IO;
using System.ServiceModel.Channels;
using Renlaza.ASMS.Entities;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Interfaces
{
    /// <summary>
    /// Interface que aísla la clase que implementa la lógica de negocio de los artículos
    /// </summary>
    public interface IArticle
    {
        /// <summary>
        /// Guarda un artículo en el repositorio
        /// </summary>
        /// <param name="item">artículo a guardar</param>
        ArticleInfo Add(ArticleInfo item);

        /// <summary>
        /// Obtiene un artículo del repositorio teniendo en cuenta el ID del artículo
        /// </summary>
        /// <param name="id">id del artículo a obtener</param>
        /// <returns>Mensaje de Respuesta</returns>
        ArticleInfo GetObject(int id);

        /// <summary>
        /// Borra un artículo de la base dedatos
        /// </summary>
        /// <param name="id">Id del artículo a borrar</param>
        void Delete(int id);

        /// <summary>
        /// Edita un artículo en el repositorio
        /// </summary>
        /// <param name="item">artículo a editar</param>
        /// <returns>Mensaje de Respuesta</returns>
        ArticleInfo Update(ArticleInfo item);

        /// <summary>
        /// Se usa para realizar la operación cuando la relación es ci , articulo
        /// </summary>
        /// <param name="ciId">identificador del ci</param>
        /// <param name="articleId">Artículo que soluciona</param>
        /// <param name="relationId">identificador de la relación</param>

        void AddCI(int ciId, int articleId, int relationId);

        /// <summary>
        /// Se usa para eliminar la relación
        /// </summary>
        /// <param name="ciId">identificador del ci</param>
        /// <param name="articleId">Artículo que soluciona</param>
        /// <param name="relationId">identificador de la relación</param>
        void DeleteCI(int ciId, int articleId, int relationId);

        /// <summary>
        /// Se usa para realizar la operación cuando la relación es articulo , articulo
        /// </summary>
        /// <param name="parentId">identificador de artículo padre</param>
        /// <param name="childId">identificador de artículo hijo</param>
        /// <param name="relationId">identificador de la relación</param>
        void AddArticle(int parentId, int childId, int relationId);

        /// <summary>
        /// Se usa para eliminar la relación
        /// </summary>
        /// <param name="parentId">identificador de artículo padre</param>
        /// <param name="childId">identificador de artículo hijo</param>
        /// <param name="relationId">identificador de la relación</param>
        void DeleteArticle(int parentId, int childId, int relationId);

        /// <summary>
        /// Se usa para realizar la operación cuando la relación es item , articulo
        /// </summary>
        /// <param name="itemId">identificador del ci</param>
        /// <param name="articleId">Artículo que soluciona</param>
        /// <param name="relationId">identificador de la relación</param>
        void AddItem(int itemId, int articleId, int relationId);

        /// <summary>
        /// Se usa para eliminar la relación
        /// </summary>
        /// <param name="itemId">identificador del item</param>
        /// <param name="articleId">Artículo que soluciona</param>
        /// <param name="relationId">identificador de la relación</param>
        void DeleteItem(int itemId, int articleId, int relationId);

        /// <summary>
        /// Se usa para añadir un artículo a una carpeta.
        /// </summary>
        /// <param name="folderId">identificador de la carpeta</param>
        /// <param name="articleId">identificador del artículo</param>
        void AddFolder(int folderId, int articleId);

        /// <summary>
        /// Se usa para eliminar un artículo de una carpeta.
        /// </summary>
        /// <param name="folderId">identificador de la carpeta</param>
        /// <param name="articleId">identificador del artículo</param>
        void DeleteFolder(int folderId, int articleId);

        /// <summary>
        /// Devuelve la lista de artículos de acuerdo con los filtro aplicados
        /// </summary>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="folderId">identificador de la carpeta</param>
        /// <param name="typeId">identificador del tipo de solución</param>
        /// <param name="pageinfo">Contiene la paginación</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> List(int? projectId = null, int? folderId = null, int? typeId = null,
            PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos de acuerdo con los filtro aplicados
        /// </summary>
        /// <param name="projectIds">identificador de proyectos</param>
        /// <param name="folderIds">identificador de carpetas</param>
        /// <param name="typeIds">identificador de tipos de solución</param>
        /// <param name="pageinfo">Contiene la paginación</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> List(int[] projectIds = null, int[] folderIds = null, int[] typeIds = null,
            PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos de acuerdo con los filtro aplicados
        /// </summary>
        /// <param name="text">Texto con el que se buscarán los artículos</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="folderId">identificador de la carpeta</param>
        /// <param name="typeId">identificador de tipo de solución</param>
        /// <param name="pageinfo">Contiene la paginación</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> Search(string text, int? projectId = null, int? folderId = null, int? typeId = null,
            PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos de acuerdo con los filtro aplicados
        /// </summary>
        /// <param name="text">Texto con el que se buscarán los artículos</param>
        /// <param name="projectIds">identificador de proyectos</param>
        /// <param name="folderIds">identificador de carpetas</param>
        /// <param name="typeIds">identificador de tipos de solución</param>
        /// <param name="pageinfo">Contiene la paginación</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> Search(string text, int[] projectIds = null, int[] folderIds = null, int[] typeIds = null,
            PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos de acuerdo con los filtro aplicados
        /// </summary>
        /// <param name="lstItem">Lista de condiciones</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="folderId">identificador de la carpeta</param>
        /// <param name="typeId">identificador de tipos</param>
        /// <param name="pageinfo">Contiene la paginación</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> Search(List<SearchCondition> lstItem, int? projectId = null, int? folderId = null, int? typeId = null,
            PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos de acuerdo con los filtro aplicados
        /// </summary>
        /// <param name="lstItem">Lista de condiciones</param>
        /// <param name="projectIds">identificador de proyectos</param>
        /// <param name="folderIds">identificador de carpetas</param>
        /// <param name="typeIds">identificador de tipo de solución</param>
        /// <param name="pageinfo">Contiene la paginación</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> Search(List<SearchCondition> lstItem, int[] projectIds = null, int[] folderIds = null, int[] typeIds = null,
            PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos relacionados con un artículo
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        /// <param name="relationTypeId">Tipo de relación</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns></returns>
        List<ArticleInfo> ListbyParent(int articleId, int relationTypeId, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos relacionados cuyo padre tiene una regla
        /// </summary>
        /// <param name="articleId">identificador del artículo</param>
        /// <param name="relationTypeId">Tipo de relación</param>
        /// <returns>Lista de artículos</returns>
        List<ArticleInfo> ListbyParentRules(int articleId, int relationTypeId);

        /// <summary>
        /// Devuelve la lista de artículos relacionados con un artículo
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        /// <param name="relationTypeId">Tipo de relación</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns></returns>
        List<ArticleInfo> ListbyChild(int articleId, int relationTypeId, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos relacionados cuyo hijo tiene una regla
        /// </summary>
        /// <param name="articleId">identificador del artículo</param>
        /// <param name="relationTypeId">Tipo de relación</param>
        /// <returns>Lista de artículos</returns>
        List<ArticleInfo> ListbyChildRules(int articleId, int relationTypeId);

        /// <summary>
        /// Devuelve la lista de artículos relacionados con una carpeta
        /// </summary>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <returns></returns>
        List<ArticleInfo> ListbyFolder(int folderId);

        /// <summary>
        /// Devuelve la lista de artículos relacionados con un item
        /// </summary>
        /// <param name="id">identificador del item</param>
        /// <param name="relationTypeId">Tipo de relación</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns>Lista de artículos</returns>
        List<ArticleInfo> ListbyItem(int id, int relationTypeId, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Contar la lista de artículos relacionados con un item
        /// </summary>
        /// <param name="itemId">identificador del item</param>
        /// <param name="relationTypeId">Tipo de relación</param>
        /// <returns>Contar de artículos</returns>
        int CountbyItem(int itemId, int relationTypeId);

        /// <summary>
        /// Devuelve la lista de artículos relacionados con un Item cuyo artículo tiene una regla
        /// </summary>
        /// <param name="id">identificador del Item</param>
        /// <param name="relationTypeId">Tipo de relación</param>
        /// <returns>Lista de artículos</returns>
        List<ArticleInfo> ListbyItemRules(int id, int relationTypeId);

        /// <summary>
        /// Devuelve la lista de artículos relacionados con un ci
        /// </summary>
        /// <param name="ciId">identificador de familia</param>
        /// <param name="relationTypeId">Tipo de relación</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns></returns>
        List<ArticleInfo> ListbyCI(int ciId, int relationTypeId, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos relacionados con un item cuyo artículo tiene una regla
        /// </summary>
        /// <param name="cIId">identificador del ci</param>
        /// <param name="relationTypeId">Tipo de relación</param>
        /// <returns>Lista de artículos</returns>
        List<ArticleInfo> ListbyCIRules(int cIId, int relationTypeId);

        /// <summary>
        /// Obtiene la lista de soluciones que no están relacionadas con solución por el id
        /// </summary>
        /// <param name="filter">Texto con el que se buscaran las soluciones</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="articleId">identificador del artículo</param>
        /// <param name="relationId">identificador de la relación</param>
        /// <returns>Lista de artículos</returns>
        List<ArticleInfo> SearchnoParent(string filter, int projectId, int articleId, int relationId);

        /// <summary>
        /// Obtiene la lista de soluciones que no están relacionadas con solución por el id
        /// </summary>
        /// <param name="filter">Texto con el que se buscaran las soluciones</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="childId">identificador del hijo</param>
        /// <param name="relationId">identificador de la relación</param>
        /// <returns>Lista de artículos</returns>
        List<ArticleInfo> SearchnoChild(string filter, int projectId, int childId, int relationId);

        /// <summary>
        /// Obtiene la lista de soluciones que no están relacionadas con un folder por el id
        /// </summary>
        /// <param name="filter">Texto con el que se buscaran las soluciones</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="folderId">identificador del folder</param>
        /// <returns>Lista de artículos</returns>
        List<ArticleInfo> SearchnoFolder(string filter, int projectId, int folderId);

        /// <summary>
        /// Obtiene la lista de soluciones que no están relacionadas con ci relación por el id
        /// </summary>
        /// <param name="filter">Texto con el que se buscaran las soluciones</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="ciId">identificador del ci</param>
        /// <param name="relationId">identificador de la relación</param>
        /// <returns>Lista de artículos</returns>
        List<ArticleInfo> SearchnoCI(string filter, int projectId, int ciId, int relationId);

        /// <summary>
        /// Obtiene la lista de soluciones que no están relacionadas con  ítem por el id
        /// </summary>
        /// <param name="filter">Texto con el que se buscaran las soluciones</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="itemId">identificador del ítem</param>
        /// <param name="relationId">identificador de la relación</param>
        /// <returns>Lista de artículos</returns>
        List<ArticleInfo> SearchnoItem(string filter, int projectId, int itemId, int relationId);

        /// <summary>
        /// Devuelve la lista de artículos favoritos
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> ListFavorites(int userId);

        /// <summary>
        /// Guarda un artículo como favorito en el repositorio
        /// </summary>
        /// <param name="userId">usuario que marco el artículo</param>
        /// <param name="articleId">favorito a guardar</param>
        void AddFavorite(int userId, int articleId);

        /// <summary>
        /// Borra un artículo de la base de datos
        /// </summary>
        /// <param name="userId">Id del usuario</param>
        /// <param name="articleId">Id del artículo a borrar</param>
        void DeleteFavorite(int userId, int articleId);

        /// <summary>
        /// metodo que indica si un artículo esta marcado como favorito
        /// </summary>
        /// <param name="articleId">articulo a validar</param>
        /// <param name="userId">Usuario que marco el artíuclo como favorito</param>
        /// <returns>Respuesta Booleana</returns>
        bool IsFavorite(int articleId, int userId);

        /// <summary>
        /// Guarda un hit realizado a un artículo
        /// </summary>
        /// <param name="item">Informaion del hit</param>
        void AddHit(HitInfo item);

        /// <summary>
        /// Guarda una calificación hecha por un usuario a un artículo
        /// </summary>
        /// <param name="item">Informaion del artículo</param>
        void AddRating(RatingInfo item);

        /// <summary>
        /// Optiene la cantidad de hits y promedio de calificación realizado a un artículo
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        /// <returns>Datos de calificación</returns>
        RatingValuesInfo GetRate(int articleId);

        /// <summary>
        /// Evalua si el artículo tiene alguna calificación con el usuario
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        /// <param name="userId">Identificador del articulo</param>
        /// <returns>True si ya tiene calificación. De lo contrario, False</returns>
        bool HasRating(int articleId, int userId);

        /// <summary>
        /// Devuelve la lista de artículos más recientemente agregados
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <param name="typeId">Identificador del tipo</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> ListLastTenAdded(int? userId = null, int? projectId = null, int? folderId = null, int? typeId = null);

        /// <summary>
        /// Devuelve la lista de artículos públicos más recientemente agregados
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <param name="typeId">Identificador del tipo</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> ListLastTenAddedPublic(int? userId = null, int? projectId = null, int? folderId = null, int? typeId = null);

        /// <summary>
        /// Devuelve la lista de artículos más diez artículos más visitados
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <param name="typeId">Identificador del tipo</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> ListTopTenMostVisited(int? userId = null, int? projectId = null, int? folderId = null, int? typeId = null);

        /// <summary>
        /// Devuelve la lista de artículos públicos más diez artículos más visitados
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <param name="typeId">Identificador del tipo</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> ListTopTenMostVisitedPublic(int? userId = null, int? projectId = null, int? folderId = null, int? typeId = null);

        /// <summary>
        /// Devuelve la lista de artículos más diez artículos mejor calificados
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <param name="typeId">Identificador del tipo</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> ListTopTenQualified(int? userId = null, int? projectId = null, int? folderId = null, int? typeId = null);

        /// <summary>
        /// Devuelve la lista de artículos públicos más diez artículos mejor calificados
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <param name="typeId">Identificador del tipo</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> ListTopTenQualifiedPublic(int? userId = null, int? projectId = null, int? folderId = null, int? typeId = null);

        /// <summary>
        /// Se añade una palabra clave del sistema a una solución
        /// </summary>
        /// <param name="solution">identificador del artículo</param>
        /// <param name="keyword">Palabra clave</param>
        void AddKeySystem(int solution, string keyword);

        /// <summary>
        /// Se añade una palabra clave de usuario a una solución
        /// </summary>
        /// <param name="solution">identificador del artículo</param>
        /// <param name="keyword">Palabra clave</param>
        void AddKeyUser(int solution, string keyword);

        /// <summary>
        /// Cambio de estado de una solución con estado solucionado a abierta 
        /// </summary>
        /// <param name="id">identificador del artículo</param>
        /// <returns>Solución</returns>
        ArticleInfo ReOpen(int id);

        /// <summary>
        /// Devuelve la cantidad de artículos que hay por cada estado en un proyecto
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Conteos de artículos</returns>
        List<ResultsInfo> ListResultbyProject(int projectId);

        /// <summary>
        /// Devuelve la cantidad de artículos que hay por cada estado en una categoría
        /// </summary>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <returns>Conteos de artículos</returns>
        List<ResultsInfo> ListResultbyFolder(int folderId);

        /// <summary>
        /// Devuelve la cantidad de artículos que hay por cada estado en una categoría
        /// </summary>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <param name="typeId">Identificador del tipo de solución</param>
        /// <returns>Conteos de artículos</returns>
        List<ResultsInfo> ListResultbyFolderType(int folderId, int typeId);

        /// <summary>
        /// Devuelve la cantidad de artículos que hay por cada estado creadas por un usuario
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <returns>Conteos de artículos</returns>
        List<ResultsInfo> ListResultbyUser(int userId);

        /// <summary>
        /// Devuelve la lista de artículos de de acuerdo con los filtros aplicados
        /// </summary>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="keyWord">texto a buscar</param>
        /// <param name="userId">identificador del usuario</param>
        /// <param name="pageinfo">informacion de pagineo</param>
        /// <returns></returns>
        List<ArticleInfo> SearchByProject(int projectId, string keyWord, int userId, PageInfo pageinfo = null);

        /// <summary>
        /// Devuelve la lista de artículos de de acuerdo con los filtros aplicados
        /// </summary>
        ///<param name="projectId">identificador del proyecto</param>
        ///<param name="folderId">identificador de la carpeta</param>
        /// <param name="keyWord">texto a buscar</param>
        /// <param name="userId">identificador del usuario</param>
        /// <param name="pageinfo">informacion de pagineo</param>
        /// <returns></returns>
        List<ArticleInfo> SearchByCategory(int projectId, int folderId, string keyWord, int userId, PageInfo pageinfo = null);

        /// <summary>
        /// Devuelve la lista de artículos de de acuerdo con los filtros aplicados
        /// </summary>
        ///<param name="projectId">identificador del proyecto</param>
        ///<param name="folderId">identificador de la carpeta</param>
        /// <param name="typeId">identificador del tipo</param>
        /// <param name="keyWord">texto a buscar</param>
        /// <param name="userId">identificador del usuario</param>
        /// <param name="pageinfo">informacion de pagineo</param>
        /// <returns></returns>
        List<ArticleInfo> SearchByType(int projectId, int folderId, int typeId, string keyWord, int userId, PageInfo pageinfo = null);

        /// <summary>
        /// Devuelve la lista de artículos de acuerdo con los filtros aplicados
        /// </summary>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="keyWord">texto a buscar</param>
        /// <param name="pageinfo">informacion de pagineo</param>
        /// <returns></returns>
        List<ArticleInfo> SearchByProjectPublic(int projectId, string keyWord, PageInfo pageinfo = null);

        /// <summary>
        /// Devuelve la lista de artículos de acuerdo con los filtros aplicados
        /// </summary>
        ///<param name="projectId">identificador del proyecto</param>
        ///<param name="folderId">identificador de la carpeta</param>
        /// <param name="keyWord">texto a buscar</param>
        /// <param name="pageinfo">informacion de pagineo</param>
        /// <returns></returns>
        List<ArticleInfo> SearchByCategoryPublic(int projectId, int folderId, string keyWord, PageInfo pageinfo = null);

        /// <summary>
        /// Devuelve la lista de artículos de acuerdo con los filtros aplicados
        /// </summary>
        ///<param name="projectId">identificador del proyecto</param>
        ///<param name="folderId">identificador de la carpeta</param>
        /// <param name="typeId">identificador del tipo</param>
        /// <param name="keyWord">texto a buscar</param>
        /// <param name="pageinfo">informacion de pagineo</param>
        /// <returns></returns>
        List<ArticleInfo> SearchByTypePublic(int projectId, int folderId, int typeId, string keyWord, PageInfo pageinfo = null);

        /// <summary>
        /// Devuelve la lista de artículos públicos de acuerdo con los filtros aplicados
        /// </summary>
        /// <param name="keyWord"></param>
        /// <param name="projectIds">identificador de proyectos</param>
        /// <param name="folderIds">identificador de carpetas</param>
        /// <param name="typeIds">identificador de tipos</param>
        /// <param name="pageinfo">Contiene la paginación</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> SearchPublic(string keyWord, int[] projectIds = null, int[] folderIds = null, int[] typeIds = null,
            PageInfo pageinfo = null);

        /// <summary>
        /// Devuelve la lista de artículos no públicos de acuerdo con los filtros aplicados
        /// </summary>
        /// <param name="keyWord"></param>
        /// <param name="projectIds">identificador de proyectos</param>
        /// <param name="folderIds">identificador de carpetas</param>
        /// <param name="typeIds">identificador de tipos</param>
        /// <param name="pageinfo">Contiene la paginación</param>
        /// <returns>Lista con artículos</returns>
        List<ArticleInfo> SearchNotPublic(string keyWord, int[] projectIds = null, int[] folderIds = null, int[] typeIds = null,
            PageInfo pageinfo = null);

        /// <summary>
        /// Asigna artículo de forma manual 
        /// </summary>
        /// <param name="routing">Información para enrutamiento manual</param>
        void Route(RoutingManualInfo routing);

        /// <summary>
        /// Asigna artículo de forma automática 
        /// </summary>
        /// <param name="routing"> Información a enrutar</param>
        /// <param name="configs">Configuraciones</param>
        void Route(RoutingInfo routing, List<RoutingConfigInfo> configs);

        /// <summary>
        /// Devuelve la lista de artículos relacionados con un artículo
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        /// <returns></returns>
        List<ArticleInfo> ListbyParent(int articleId, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos relacionados con un artículo
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns></returns>
        List<ArticleInfo> ListbyChild(int articleId, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos relacionados con un Item
        /// </summary>
        /// <param name="itemId">identificador del item</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns>Lista de artículos</returns>
        List<ArticleInfo> ListbyItem(int itemId, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Devuelve la lista de artículos relacionados con un ci
        /// </summary>
        /// <param name="cIId">identificador de ci</param>
        /// <param name="repository">Información del origen de los datos</param>
        /// <returns></returns>
        List<ArticleInfo> ListbyCI(int cIId, RepositoryType repository = RepositoryType.Postgres);
        
        /// <summary>
        /// Exportar soluciones a archivo xlsx
        /// </summary>
        /// <param name="output">Flujo con el archivo exportado</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="folderId">identificador de la carpeta</param>
        /// <param name="typeId">identificador del tipo de solución</param>
        /// <param name="pageinfo">Contiene la paginación</param>
        /// <param name="repository">Información del origen de los datos</param>
        void ListExport(Stream output, int? projectId = null, int? folderId = null, int? typeId = null,
            PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Exportar soluciones a archivo xlsx
        /// </summary>
        /// <param name="output">Flujo con el archivo exportado</param>
        /// <param name="text">Texto con el que se buscarán los artículos</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="folderId">identificador de la carpeta</param>
        /// <param name="typeId">identificador de tipo de solución</param>
        /// <param name="pageinfo">Contiene la paginación</param>
        /// <param name="repository">Información del origen de los datos</param>
        void SearchExport(Stream output, string text, int? projectId = null, int? folderId = null, int? typeId = null,
            PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Postgres);

        /// <summary>
        /// Importar soluciones de un archivo xlsx
        /// </summary>
        /// <param name="input">Flujo de datos de un archivo xlsx</param>
        /// <param name="projectId">Id del proyecto al que se importarán los artículos</param>
        void Import(Stream input, int? projectId = null);
        
    }
}
