using Renlaza.ASMS.Entities;
using Renlaza.QUAMELIO.Entities;
using System;
using System.Collections.Generic;
using System.IO;

namespace Renlaza.QUAMELIO.Interfaces
{
    /// <summary>
    /// Interfaz para manejar servicios
    /// </summary>
    public interface IService
    {
        /// <summary>
        /// Añade un nuevo servicio
        /// </summary>
        ServiceInfo Add(ServiceInfo item);

        /// <summary>
        /// Elimina un servicio
        /// </summary>
        /// <param name="id">Identificador del servicio</param>
        void Delete(int id);

        /// <summary>
        /// Obtiene un servicio por ID
        /// </summary>
        /// <param name="id">Identificador del servicio</param>
        /// <returns></returns>
        ServiceInfo GetObject(int id);

        /// <summary>
        /// Actualiza un servicio
        /// </summary>
        ServiceInfo Update(ServiceInfo item);
        List<ServiceInfo> List(int? projectId = null, RenlazaType? type = null, int? folderId = null, ServiceStage? stage = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Service);
        List<ServiceInfo> ListActive(int? projectId = null, RenlazaType? type = null, int? folderId = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Service);
        List<ServiceInfo> Search(string text, int? projectId = null, RenlazaType? type = null, int? folderId = null, ServiceStage? stage = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Service);
        List<ServiceInfo> SearchActive(string text, int? projectId = null, RenlazaType? type = null, int? folderId = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Service);
        List<ServiceInfo> Search(List<SearchCondition> lstItem, int? projectId = null, RenlazaType? type = null, int? folderId = null, ServiceStage? stage = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Service);
        List<ServiceInfo> SearchActive(List<SearchCondition> lstItem, int? projectId = null, RenlazaType? type = null, int? folderId = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Service);

        /// <summary>
        /// Lista de servicios por usuario
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo del servicio</param>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <returns></returns>
        List<ServiceInfo> ListbyClient(int userId, int? projectId = null, RenlazaType? type = null, int? folderId = null);

        /// <summary>
        /// Lista de servicios por la empresa
        /// </summary>
        /// <param name="companyId">Identificador de la empresa</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo del servicio</param>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <returns></returns>
        List<ServiceInfo> ListbyCompany(int companyId, int? projectId = null, RenlazaType? type = null, int? folderId = null);

        /// <summary>
        /// Lista de servicios por la empresa
        /// </summary>
        /// <param name="companyId">Identificador de la empresa</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo del servicio</param>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <returns></returns>
        List<ServiceInfo> ListbyCompany(int companyId, int? projectId = null, RenlazaType[] types = null, int? folderId = null);


        /// <summary>
        /// Lista de servicios por ci
        /// </summary>
        /// <param name="ciId">Identificador del ci</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo del servicio</param>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <returns></returns>
        List<ServiceInfo> ListbyCi(int ciId, int? projectId = null, RenlazaType? type = null, int? folderId = null);
       

        /// <summary>
        /// Lista los servicios por carpeta
        /// </summary>
        List<ServiceInfo> ListbyFolder(int folderId, RepositoryType repository = RepositoryType.Service);

        /// <summary>
        /// Lista servicios por child
        /// </summary>
        List<ServiceInfo> ListbyChild(int serviceId, int relationTypeId, RepositoryType repository = RepositoryType.Service);

        /// <summary>
        /// Lista servicios padres
        /// </summary>
        List<ServiceInfo> ListbyParent(int serviceId, int relationTypeId, RepositoryType repository = RepositoryType.Service);
        
        /// <summary>
        /// Lista servicios por proceso
        /// </summary>
        List<ServiceInfo> ListbyProcess(int processId, int relationTypeId, RepositoryType repository = RepositoryType.Service);
       

        /// <summary>
        /// Lista de carpetas no asociadas con la carpeta
        /// </summary>
        List<ServiceInfo> SearchnoFolder(string filter, int projectId, int folderId);

        /// <summary>
        /// Lista de servicios no asociadas con la carpeta
        /// </summary>
        List<ServiceInfo> SearchnoService(string filter, int projectId, int serviceId, int relationId);
       
        /// <summary>
        /// Lista de procesos no asociadas con la carpeta
        /// </summary>
        List<ServiceInfo> SearchnoProcess(string filter, int projectId, int processId, int relationId);

        /// <summary>
        /// Lista resultado de búsqueda
        /// </summary>
        /// <returns></returns>
        List<ServiceInfo> ListResultSearch(List<SearchCondition> lstItem, int userId, int projectId);

        /// <summary>
        /// Verifica si el usuario pertenece a un grupo del servicio
        /// </summary>
        bool IsUserInServiceGroup(int serviceId, int userId);

        /// <summary>
        /// Vincula un grupo a un servicio
        /// </summary>
        void AddGroup(int serviceId, int groupId, int profileId);

        /// <summary>
        /// Desvincula un grupo de un servicio
        /// </summary>
        void DeleteGroup(int serviceId, int groupId, int profileId);
        
        /// <summary>
        /// Métodos para organización de servicios
        /// </summary>
        void AddService(int parentId, int childId, int relationId);
        void DeleteService(int parentId, int childId, int relationId);

        /// <summary>
        /// Desarchiva el servicio para poder enlazarse
        /// </summary>
        ServiceInfo ReOpen(int id);

        /// <summary>
        /// lista de etapas por servicio
        /// </summary>
        List<ServiceStageInfo> ListStages(int serviceId, bool closed = false);

        List<ServiceInfo> ListActive(int? projectId = null, RenlazaType[] types = null, int? folderId = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Service);
        List<ServiceInfo> ListbyClient(int userId, int? projectId = null, RenlazaType[] types = null, int? folderId = null);
        
        void Import(string name, int projectId, Stream input);
        
        void Export(int id, Stream output);
        
        void ExportCategories(int servieId, Stream output);
        
        int Clone(int id, string name, int projectId);
        
        int SaveAsTemplate(int id, string name);
        
        int AddFromTemplate(int templateId, string name, int projectId);
        
        int AddFromWizard(int templateId, string name, int projectId, List<CategoryTypeInfo> templates, List<CategoryTypeInfo> models);
        
        List<ServiceTypeInfo> ListTypes(int serviceId);
        
        ServiceTypeInfo GetType(int serviceId, RenlazaType type);
        void AddType(ServiceTypeInfo item);
        void DeleteType(ServiceTypeInfo item);
        void UpdateType(ServiceTypeInfo item);
        void UpdateTypes(List<ServiceTypeInfo> list, int projectId, int serviceId);

        // Perfiles por servicios
        List<ModelProfileInfo>  ListbyProfiles(int serviceId);
        void UpdateProfiles(int serviceId);

        // Bags por item
        List<ServiceBagInfo> ListbyBags(int serviceId, RenlazaType itemType);
        List<ServiceBagInfo> ListbyBags(int serviceId, RenlazaType itemType, ServiceBagType type);
        ServiceBagInfo AddBag(ServiceBagInfo item);
        ServiceBagInfo UpdateBag(ServiceBagInfo item);
        void DeleteBag(int id);

        /// <summary>
        /// Procesador de acounting
        /// </summary>
        void ProcessAcounting();
        void ReportAccounting(int serviceId, RenlazaType type, double? effort, double? cost, double? price, DateTime now);
        ServiceAccountingInfo GetAccounting(int serviceId, RenlazaType itemType);

        /// <summary>
        /// Obtener los campos de búsqueda para los criterios de búsqueda avanzada de cierto tipo de item
        /// </summary>
        /// <param name="type">Tabla/Tipo del item</param>
        /// <returns>Lista de los campos disponibles para búsqueda con información de los tipos de datos y referencias</returns>
        List<SearchField> ListSearchField(SearchConditionTable type);
    }
}
