using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using Renlaza.QUAMELIO.Entities;
using System.IO;

namespace Renlaza.QUAMELIO.Interfaces
{
    /// <summary>
    /// Opciones de creación y consulta de sla
    /// </summary>
    public interface ISla
    {
        /// <summary>
        /// Añade un nuevo SLA
        /// </summary>
        /// <param name="item">Objeto a Añadir</param>
        SlaInfo Add(SlaInfo item);

        /// <summary>
        /// Actualiza un SLA
        /// </summary>
        /// <param name="item">Objeto a actualizar</param>
        SlaInfo Update(SlaInfo item);

        /// <summary>
        /// Actualiza basicos un SLA
        /// </summary>
        /// <param name="item">Objeto a actualizar</param>
        void UpdateBasic(SlaInfo item);

        /// <summary>
        /// Borra un SLA
        /// </summary>
        /// <param name="item">Objeto a borrar</param>
        void Delete(int slaId);

        /// <summary>
        /// Obtiene SLA por su id
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <returns>Objeto</returns>
        SlaInfo GetObject(int id);

        /// <summary>
        /// Lista de sla por proyecto
        /// </summary>
        /// <param name="projectId">Identificador proyecto</param>
        /// <returns>Lista de SLAs por proyecto</returns>
        List<SlaInfo> ListbyProject(int projectId, RenlazaType type);

        /// <summary>
        /// Busca los sla activos por nombre, ordenados por los que
        /// coinciden desde que comienza el filtro y luego en
        /// donde coincida, con descripciones si existen
        /// </summary>
        /// <param name="filter">texto del filtro</param>
        /// <param name="projectId">proyecto</param>
        /// <returns>Lista de SLA's</returns>
        List<SlaInfo> SearchbyProject(string filter, int projectId, RenlazaType contractType);

        /// <summary>
        /// Agrega un tiempo a un SLA
        /// </summary>
        /// <param name="item">Tiempo a agregar</param>
        void AddTime(TimeSlaInfo item);

        /// <summary>
        /// Agrega una relacion
        /// </summary>
        /// <param name="itemId">identificador del sla</param>
        /// <param name="itemId">identificador del item</param>
        /// <param name="service_id">identificador del service</param>
        /// <param name="type">tipo de item</param>
        void AddRelation(int? slaId, int itemId, int service_id, RenlazaType type);

        /// <summary>
        /// Actualiza una relacion
        /// </summary>
        /// <param name="slaId">identificador del sla</param>
        /// <param name="itemId">identificador del item</param>
        /// <param name="service_id">identificador del service</param>
        /// <param name="type">tipo de item</param>
        void UpdateRelation(int? slaId, int itemId, int service_id, RenlazaType type);

        /// <summary>
        /// Borra una relacion
        /// </summary>
        /// <param name="itemId">identificador del item</param>
        /// <param name="service_id">identificador del service</param>
        /// <param name="type">tipo de item</param>
        void DeleteRelation(int service_id, int itemId, RenlazaType type);

        /// <summary>
        /// Lista de sla's por item
        /// </summary>
        /// <param name="itemId">identificador del item</param>
        /// <param name="service_id">service asociado</param>
        /// <param name="type">tipo de item</param>
        /// <returns></returns>
        List<SlaRelationInfo> ListRelationbyService(int serviceId, RenlazaType type);

        /// <summary>
        /// Lista de sla's por Sla
        /// </summary>
        /// <param name="slaId">identificador del item</param>
        /// <param name="service_id">service asociado</param>
        /// <param name="type">tipo de item</param>
        /// <returns></returns>
        List<SlaRelationInfo> ListRelationbySLA(int slaId, RenlazaType type);


        /// <summary>
        /// Lista de items por Severidad y projectId
        /// </summary>
        /// <param name="itemId">identificador del item</param>
        /// <param name="type">tipo de item</param>
        /// <param name="projectId">proyecto</param>
        /// <returns></returns>
        List<SlaRelationInfo> ListRelationbyItem(int itemId, RenlazaType type, int? projectId = null);

        /// <summary>
        /// Obtiene el sla relacionado de un servicio y un item
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="type"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        SlaRelationInfo GetbyServiceandItem(int serviceId, int itemId, RenlazaType type);


        /// <summary>
        /// Busca los sla relacionados por servicios por nombre, ordenados por los que
        /// coinciden desde que comienza el filtro y luego en
        /// donde coincida
        /// </summary>
        /// <param name="filter">texto del filtro</param>
        /// <param name="projectId">proyecto</param>
        /// <param name="itemId">identificador del item</param>
        /// <param name="type">tipo de item</param>
        /// <returns>Lista de SLA's</returns>
        List<SlaRelationInfo> SearchItemnoService(string filter, int projectId, int serviceId, RenlazaType type);

        /// <summary>
        /// Busca los sla relacionados por items por nombre, ordenados por los que
        /// coinciden desde que comienza el filtro y luego en
        /// donde coincida
        /// </summary>
        /// <param name="filter">texto del filtro</param>
        /// <param name="projectId">proyecto</param>
        /// <param name="itemId">identificador del item</param>
        /// <param name="type">tipo de item</param>
        /// <returns>Lista de SLA's</returns>
        List<SlaRelationInfo> SearchServicenoItem(string filter, int projectId, int itemId, RenlazaType type);

        
        /// <summary>
        /// Busca los items relacionados por servicios por nombre, ordenados por los que
        /// coinciden desde que comienza el filtro y luego en
        /// donde coincida
        /// </summary>
        /// <param name="filter">texto del filtro</param>
        /// <param name="projectId">proyecto</param>
        /// <param name="itemId">identificador del item</param>
        /// <param name="type">tipo de item</param>
        /// <returns>Lista de SLA's</returns>
        List<SlaRelationInfo> SearchItembyService(string filter, int projectId, int serviceId, RenlazaType type);

        /// <summary>
        /// Busca los servicios relacionados por items por nombre, ordenados por los que
        /// coinciden desde que comienza el filtro y luego en
        /// donde coincida
        /// </summary>
        /// <param name="filter">texto del filtro</param>
        /// <param name="projectId">proyecto</param>
        /// <param name="itemId">identificador del item</param>
        /// <param name="type">tipo de item</param>
        /// <param name="caseType">tipo del caso</param>
        /// <returns>Lista de SLA's</returns>
        List<SlaRelationInfo> SearchServicebyItem(string filter, int projectId, int itemId, RenlazaType type, RenlazaType? caseType = default(RenlazaType?));

        /// <summary>
        /// Lista de sla's por Sla
        /// </summary>
        /// <param name="slaId">identificador del item</param>
        /// <returns></returns>
        List<SlaRelationInfo> ListRelationbySLA(int slaId);

        /// <summary>
        /// Lista de sla's por Service
        /// </summary>
        /// <param name="slaId">identificador del item</param>
        /// <returns></returns>
        List<SlaRelationInfo> ListRelationbyService(int serviceId);

        /// <summary>
        /// Lista de sla's relation
        /// </summary>
        /// <returns></returns>
        List<SlaRelationInfo> ListRelations();

        /// <summary>
        /// Lista de sla
        /// </summary>
        /// <returns></returns>
        List<SlaInfo> List(int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Service);

        /// <summary>
        /// Busca los sla activos por nombre, ordenados por los que
        /// coinciden desde que comienza el filtro y luego en
        /// donde coincida, con descripciones si existen
        /// </summary>
        /// <param name="filter">texto del filtro</param>
        /// <param name="projectId">proyecto</param>
        /// <returns>Lista de SLA's</returns>
        List<SlaInfo> Search(string text, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Service);


        /// <summary>
        /// Desarchiva el Sla para poder enlazarse
        /// </summary>
        SlaInfo ReOpen(int id);


        /// <summary>
        /// Importa un SLA desde un archivo en disco (manejado por los templates)
        /// </summary>
        void Import(string name, int projectId, Stream input);

        /// <summary>
        /// Exporta un SLA a un archivo en disco (manejado por los templates)
        /// </summary>
        void Export(int id, Stream output);

        /// <summary>
        /// Clona un SLA con el mismo identificador, cambiar el nombre y proyecto de destino
        /// </summary>
        int Clone(int id, string name, int projectId);

        /// <summary>
        /// Guarda un SLA como plantilla, en la misma tabla, para poder ser utilizada en el método AddFromTemplate
        /// </summary>
        int SaveAsTemplate(int id, string name);

        /// <summary>
        /// Añade un SLA que provenga de una plantilla
        /// </summary>
        int AddFromTemplate(int templateId, string name, int projectId);  
        
        List<SlaInfo> ListPending(DateTime now);
    }
}
