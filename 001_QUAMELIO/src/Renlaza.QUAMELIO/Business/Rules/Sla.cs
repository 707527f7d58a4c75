using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Reglas de los acuerdos de servicio (SLA, OLA y UC) y de sus relaciones con servicios,
    /// clientes, compañías, áreas y elementos de configuración.
    /// </summary>
    public class Sla : ISla, ISearchable, IApprovable
    {
        private readonly QUAMELIOContext context;
        private readonly Lazy<SlaOpenedDAO> lazyModuleOpened;
        private readonly Lazy<SlaClosedDAO> lazyModuleClosed;
        private readonly Lazy<SlaAllDAO> lazyModuleAll;
        private readonly Lazy<SlaCompanyDAO> lazyModuleCompany;
        private readonly Lazy<SlaUserDAO> lazyModuleUser;
        private readonly Lazy<SlaGroupDAO> lazyModuleGroup;
        private readonly Lazy<SlaCiDAO> lazyModuleCi;
        private readonly Lazy<SlaMetricOpenedDAO> lazyModuleMetricOpened;
        private readonly Lazy<SlaMetricClosedDAO> lazyModuleMetricClosed;
        private readonly Lazy<TimeSlaOpenedDAO> lazyModuleTimeOpened;
        private readonly Lazy<TimeSlaClosedDAO> lazyModuleTimeClosed;

        private SlaOpenedDAO moduleOpened => lazyModuleOpened.Value;
        private SlaClosedDAO moduleClosed => lazyModuleClosed.Value;
        private SlaAllDAO moduleAll => lazyModuleAll.Value;
        private SlaCompanyDAO moduleCompany => lazyModuleCompany.Value;
        private SlaUserDAO moduleUser => lazyModuleUser.Value;
        private SlaGroupDAO moduleGroup => lazyModuleGroup.Value;
        private SlaCiDAO moduleCi => lazyModuleCi.Value;
        private SlaMetricOpenedDAO moduleMetricOpened => lazyModuleMetricOpened.Value;
        private SlaMetricClosedDAO moduleMetricClosed => lazyModuleMetricClosed.Value;
        private TimeSlaOpenedDAO moduleTimeOpened => lazyModuleTimeOpened.Value;
        private TimeSlaClosedDAO moduleTimeClosed => lazyModuleTimeClosed.Value;

        /// <summary>
        /// Crea una nueva instancia de <see cref="Sla"/>.
        /// </summary>
        public Sla(QUAMELIOContext _context,
            Lazy<SlaOpenedDAO> _lazyModuleOpened,
            Lazy<SlaClosedDAO> _lazyModuleClosed,
            Lazy<SlaAllDAO> _lazyModuleAll,
            Lazy<SlaCompanyDAO> _lazyModuleCompany,
            Lazy<SlaUserDAO> _lazyModuleUser,
            Lazy<SlaGroupDAO> _lazyModuleGroup,
            Lazy<SlaCiDAO> _lazyModuleCi,
            Lazy<SlaMetricOpenedDAO> _lazyModuleMetricOpened,
            Lazy<SlaMetricClosedDAO> _lazyModuleMetricClosed,
            Lazy<TimeSlaOpenedDAO> _lazyModuleTimeOpened,
            Lazy<TimeSlaClosedDAO> _lazyModuleTimeClosed)
        {
            context = _context;
            lazyModuleOpened = _lazyModuleOpened;
            lazyModuleClosed = _lazyModuleClosed;
            lazyModuleAll = _lazyModuleAll;
            lazyModuleCompany = _lazyModuleCompany;
            lazyModuleUser = _lazyModuleUser;
            lazyModuleGroup = _lazyModuleGroup;
            lazyModuleCi = _lazyModuleCi;
            lazyModuleMetricOpened = _lazyModuleMetricOpened;
            lazyModuleMetricClosed = _lazyModuleMetricClosed;
            lazyModuleTimeOpened = _lazyModuleTimeOpened;
            lazyModuleTimeClosed = _lazyModuleTimeClosed;
        }

        #region Sla

        /// <summary>
        /// Añade un nuevo SLA con los tiempos de su tipo de contrato.
        /// </summary>
        [ExceptionCallHandler]
        public SlaInfo Add(SlaInfo item)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var sla = new SlaOpenedInfo(item) { OpenedDate = DateTime.Now };
                    moduleOpened.Add(sla);
                    if (sla.ContractType.HasValue)
                        moduleTimeOpened.AddbySla(sla.Id, sla.ContractType.Value);
                    item.Id = sla.Id;
                    transaction.Commit();
                    return sla;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Actualiza un SLA; si su nuevo estado es final, lo archiva con sus tiempos y métricas.
        /// </summary>
        [ExceptionCallHandler]
        public SlaInfo Update(SlaInfo item)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var original = moduleOpened.GetObject(item.Id);
                    var sla = new SlaOpenedInfo(item);
                    if (original != null && original.StateId != item.StateId)
                        sla.PreviousStateId = original.StateId;
                    moduleOpened.Update(sla);

                    SlaInfo result = moduleOpened.GetCompleteObject(item.Id);
                    if (result != null && result.isClosed)
                        result = Close((SlaOpenedInfo)result);
                    transaction.Commit();
                    return result;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Actualiza los datos básicos de un SLA (fechas, alarmas y marcas de notificación).
        /// </summary>
        [ExceptionCallHandler]
        public void UpdateBasic(SlaInfo item)
        {
            moduleOpened.Update(item as SlaOpenedInfo ?? new SlaOpenedInfo(item));
        }

        /// <summary>
        /// Borra un SLA con sus tiempos y métricas y lo quita de las relaciones que lo usan.
        /// </summary>
        [ExceptionCallHandler]
        public void Delete(int slaId)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    foreach (var relation in moduleCompany.List(x => x.SlaId == slaId))
                    {
                        relation.SlaId = null;
                        moduleCompany.Update(relation);
                    }
                    foreach (var relation in moduleUser.List(x => x.SlaId == slaId))
                    {
                        relation.SlaId = null;
                        moduleUser.Update(relation);
                    }
                    foreach (var relation in moduleGroup.List(x => x.SlaId == slaId))
                    {
                        relation.SlaId = null;
                        moduleGroup.Update(relation);
                    }
                    foreach (var relation in moduleCi.List(x => x.SlaId == slaId))
                    {
                        relation.SlaId = null;
                        moduleCi.Update(relation);
                    }
                    foreach (var metric in moduleMetricOpened.ListbySLA(slaId))
                        moduleMetricOpened.Delete(metric.MetricId, slaId);
                    moduleTimeOpened.DeletebySla(slaId);
                    moduleOpened.Delete(slaId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Obtiene un SLA por su id, abierto o archivado.
        /// </summary>
        [ExceptionCallHandler]
        public SlaInfo GetObject(int id)
        {
            SlaInfo sla = moduleOpened.GetCompleteObject(id);
            if (sla == null)
                sla = moduleClosed.GetObject(id);
            return sla;
        }

        /// <summary>
        /// Lista los SLA abiertos de un proyecto y tipo de contrato.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaInfo> ListbyProject(int projectId, RenlazaType type)
        {
            return moduleOpened.List((string)null, projectId, type).Select(x => (SlaInfo)x).ToList();
        }

        /// <summary>
        /// Busca los SLA abiertos por nombre o descripción; primero los que comienzan por el filtro.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaInfo> SearchbyProject(string filter, int projectId, RenlazaType contractType)
        {
            var text = filter.Trim().ToUpper();
            return moduleOpened.List(filter, projectId, contractType)
                .OrderBy(x => x.Name.ToUpper().StartsWith(text) ? 0 : 1)
                .ThenBy(x => x.Name)
                .Select(x => (SlaInfo)x).ToList();
        }

        /// <summary>
        /// Lista los SLA del repositorio indicado (abiertos, archivados o todos).
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaInfo> List(int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Service)
        {
            return Search(null, projectId, type, pageinfo, repository);
        }

        /// <summary>
        /// Busca los SLA del repositorio indicado por nombre o descripción.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaInfo> Search(string text, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Service)
        {
            switch (repository)
            {
                case RepositoryType.Closed:
                    return moduleClosed.List(text, projectId, type, pageinfo).Select(x => (SlaInfo)x).ToList();
                case RepositoryType.All:
                    return moduleAll.List(text, projectId, type, pageinfo).Select(x => (SlaInfo)x).ToList();
                default:
                    return moduleOpened.List(text, projectId, type, pageinfo).Select(x => (SlaInfo)x).ToList();
            }
        }

        /// <summary>
        /// Lista los SLA abiertos que tienen pendiente el aviso de finalización o de revisión.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaInfo> ListPending(DateTime now)
        {
            return moduleOpened.ListPending(now).Select(x => (SlaInfo)x).ToList();
        }

        /// <summary>
        /// Agrega un tiempo a un SLA.
        /// </summary>
        [ExceptionCallHandler]
        public void AddTime(TimeSlaInfo item)
        {
            moduleTimeOpened.Add(new TimeSlaOpenedInfo(item));
        }

        /// <summary>
        /// Desarchiva un SLA con sus tiempos y métricas para que pueda volver a enlazarse.
        /// </summary>
        [ExceptionCallHandler]
        public SlaInfo ReOpen(int id)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var closed = moduleClosed.GetObject(id);
                    var sla = new SlaOpenedInfo(closed) { ClosedDate = null, FinalStatus = null };
                    moduleOpened.Add(sla);
                    foreach (var time in moduleTimeClosed.ListbySLA(id))
                        moduleTimeOpened.Add(new TimeSlaOpenedInfo(time) { SlaId = sla.Id });
                    foreach (var metric in moduleMetricClosed.ListbySLA(id))
                    {
                        moduleMetricOpened.Add(new SlaMetricOpenedInfo(metric) { SlaId = sla.Id });
                        moduleMetricClosed.Delete(metric);
                    }
                    moduleTimeClosed.DeletebySla(id);
                    moduleClosed.Delete(closed);
                    transaction.Commit();
                    return sla;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        private SlaClosedInfo Close(SlaOpenedInfo sla)
        {
            var closed = new SlaClosedInfo(sla) { ClosedDate = DateTime.Now };
            moduleClosed.Add(closed);
            foreach (var time in moduleTimeOpened.ListbySLA(sla.Id))
                moduleTimeClosed.Add(new TimeSlaClosedInfo(time) { SlaName = sla.Name });
            foreach (var metric in moduleMetricOpened.ListbySLA(sla.Id))
            {
                moduleMetricClosed.Add(new SlaMetricClosedInfo(metric));
                moduleMetricOpened.Delete(metric.MetricId, sla.Id);
            }
            moduleTimeOpened.DeletebySla(sla.Id);
            moduleOpened.Delete(sla.Id);
            return closed;
        }

        #endregion

        #region Plantillas

        /// <summary>
        /// Importa un SLA exportado con <see cref="Export"/> con otro nombre y proyecto.
        /// </summary>
        [ExceptionCallHandler]
        public void Import(string name, int projectId, Stream input)
        {
            var item = (SlaInfo)new XmlSerializer(typeof(SlaInfo)).Deserialize(input);
            item.Name = name;
            item.ProjectId = projectId;
            Add(item);
        }

        /// <summary>
        /// Exporta un SLA abierto en XML.
        /// </summary>
        [ExceptionCallHandler]
        public void Export(int id, Stream output)
        {
            new XmlSerializer(typeof(SlaInfo)).Serialize(output, moduleOpened.GetCompleteObject(id));
        }

        /// <summary>
        /// Clona un SLA con sus tiempos y métricas con otro nombre en el proyecto de destino.
        /// </summary>
        [ExceptionCallHandler]
        public int Clone(int id, string name, int projectId)
        {
            return Copy(id, name, projectId);
        }

        /// <summary>
        /// Guarda una copia del SLA como plantilla: en la misma tabla, sin proyecto.
        /// </summary>
        [ExceptionCallHandler]
        public int SaveAsTemplate(int id, string name)
        {
            return Copy(id, name, null);
        }

        /// <summary>
        /// Añade al proyecto un SLA copiado de una plantilla.
        /// </summary>
        [ExceptionCallHandler]
        public int AddFromTemplate(int templateId, string name, int projectId)
        {
            return Copy(templateId, name, projectId);
        }

        private int Copy(int id, string name, int? projectId)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var sla = new SlaOpenedInfo(moduleOpened.GetObject(id)) { Name = name, ProjectId = projectId, OpenedDate = DateTime.Now };
                    moduleOpened.Add(sla);
                    foreach (var time in moduleTimeOpened.ListbySLA(id))
                        moduleTimeOpened.Add(new TimeSlaOpenedInfo(time) { SlaId = sla.Id });
                    foreach (var metric in moduleMetricOpened.ListbySLA(id))
                        moduleMetricOpened.Add(new SlaMetricOpenedInfo(metric) { SlaId = sla.Id });
                    transaction.Commit();
                    return sla.Id;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        #endregion

        #region Relaciones

        /// <summary>
        /// Relaciona un elemento (cliente, compañía, proveedor, área o CI) con un servicio y el SLA que los une.
        /// </summary>
        [ExceptionCallHandler]
        public void AddRelation(int? slaId, int itemId, int service_id, RenlazaType type)
        {
            switch (type)
            {
                case RenlazaType.Client:
                    moduleUser.Add(slaId, itemId, service_id);
                    break;
                case RenlazaType.Company:
                case RenlazaType.Provider:
                    moduleCompany.Add(slaId, itemId, service_id, type);
                    break;
                case RenlazaType.ConfigurationItem:
                    moduleCi.Add(slaId, itemId, service_id);
                    break;
                default:
                    moduleGroup.Add(slaId, itemId, service_id, type);
                    break;
            }
        }

        /// <summary>
        /// Cambia el SLA de la relación de un elemento con un servicio.
        /// </summary>
        [ExceptionCallHandler]
        public void UpdateRelation(int? slaId, int itemId, int service_id, RenlazaType type)
        {
            switch (type)
            {
                case RenlazaType.Client:
                    moduleUser.Update(slaId, itemId, service_id);
                    break;
                case RenlazaType.Company:
                case RenlazaType.Provider:
                    moduleCompany.Update(slaId, itemId, service_id, type);
                    break;
                case RenlazaType.ConfigurationItem:
                    moduleCi.Update(slaId, itemId, service_id);
                    break;
                default:
                    moduleGroup.Update(slaId, itemId, service_id, type);
                    break;
            }
        }

        /// <summary>
        /// Borra la relación de un elemento con un servicio.
        /// </summary>
        [ExceptionCallHandler]
        public void DeleteRelation(int service_id, int itemId, RenlazaType type)
        {
            switch (type)
            {
                case RenlazaType.Client:
                    moduleUser.Delete(service_id, itemId);
                    break;
                case RenlazaType.Company:
                case RenlazaType.Provider:
                    moduleCompany.Delete(service_id, itemId, type);
                    break;
                case RenlazaType.ConfigurationItem:
                    moduleCi.Delete(service_id, itemId);
                    break;
                default:
                    moduleGroup.Delete(service_id, itemId, type);
                    break;
            }
        }

        /// <summary>
        /// Lista los elementos de un tipo relacionados con un servicio.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> ListRelationbyService(int serviceId, RenlazaType type)
        {
            return ListRelations(serviceId, null, null, type);
        }

        /// <summary>
        /// Lista las relaciones de un tipo que usan un SLA.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> ListRelationbySLA(int slaId, RenlazaType type)
        {
            return ListRelations(null, slaId, null, type);
        }

        /// <summary>
        /// Lista los servicios relacionados con un elemento, en un proyecto si se indica.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> ListRelationbyItem(int itemId, RenlazaType type, int? projectId = null)
        {
            return ListRelations(null, null, itemId, type, projectId);
        }

        /// <summary>
        /// Obtiene la relación de un servicio con un elemento (con su SLA), o null.
        /// </summary>
        [ExceptionCallHandler]
        public SlaRelationInfo GetbyServiceandItem(int serviceId, int itemId, RenlazaType type)
        {
            switch (type)
            {
                case RenlazaType.Client:
                    return moduleUser.ListRules(serviceId, null, itemId, type).FirstOrDefault();
                case RenlazaType.Company:
                case RenlazaType.Provider:
                    return moduleCompany.ListRules(serviceId, null, itemId, type).FirstOrDefault();
                case RenlazaType.ConfigurationItem:
                    return moduleCi.ListRules(serviceId, null, itemId, type).FirstOrDefault();
                default:
                    return moduleGroup.ListRules(serviceId, null, itemId, type).FirstOrDefault();
            }
        }

        /// <summary>
        /// Busca por nombre los elementos del proyecto que aún no se relacionan con el servicio.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> SearchItemnoService(string filter, int projectId, int serviceId, RenlazaType type)
        {
            switch (type)
            {
                case RenlazaType.Client:
                    return moduleUser.SearchItemnoService(filter, projectId, serviceId, type);
                case RenlazaType.Company:
                case RenlazaType.Provider:
                    return moduleCompany.SearchItemnoService(filter, projectId, serviceId, type);
                case RenlazaType.ConfigurationItem:
                    return moduleCi.SearchItemnoService(filter, projectId, serviceId, type);
                default:
                    return moduleGroup.SearchItemnoService(filter, projectId, serviceId, type);
            }
        }

        /// <summary>
        /// Busca por nombre los servicios del proyecto que aún no se relacionan con el elemento.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> SearchServicenoItem(string filter, int projectId, int itemId, RenlazaType type)
        {
            switch (type)
            {
                case RenlazaType.Client:
                    return moduleUser.SearchServicenoItem(filter, projectId, itemId, type);
                case RenlazaType.Company:
                case RenlazaType.Provider:
                    return moduleCompany.SearchServicenoItem(filter, projectId, itemId, type);
                case RenlazaType.ConfigurationItem:
                    return moduleCi.SearchServicenoItem(filter, projectId, itemId, type);
                default:
                    return moduleGroup.SearchServicenoItem(filter, projectId, itemId, type);
            }
        }

        /// <summary>
        /// Busca por nombre los elementos activos relacionados con un servicio.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> SearchItembyService(string filter, int projectId, int serviceId, RenlazaType type)
        {
            switch (type)
            {
                case RenlazaType.Client:
                    return moduleUser.SearchItembyService(filter, serviceId, null, true, type, projectId);
                case RenlazaType.Company:
                case RenlazaType.Provider:
                    return moduleCompany.SearchItembyService(filter, serviceId, null, true, type, projectId);
                case RenlazaType.ConfigurationItem:
                    return moduleCi.SearchItembyService(filter, serviceId, null, true, type, projectId);
                default:
                    return moduleGroup.SearchItembyService(filter, serviceId, null, true, type, projectId);
            }
        }

        /// <summary>
        /// Busca por nombre los servicios en operación relacionados con un elemento, para el tipo de caso si se indica.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> SearchServicebyItem(string filter, int projectId, int itemId, RenlazaType type, RenlazaType? caseType = default(RenlazaType?))
        {
            switch (type)
            {
                case RenlazaType.Client:
                    return moduleUser.SearchServicebyItem(filter, null, itemId, true, type, caseType, projectId);
                case RenlazaType.Company:
                case RenlazaType.Provider:
                    return moduleCompany.SearchServicebyItem(filter, null, itemId, true, type, caseType, projectId);
                case RenlazaType.ConfigurationItem:
                    return moduleCi.SearchServicebyItem(filter, null, itemId, true, type, caseType, projectId);
                default:
                    return moduleGroup.SearchServicebyItem(filter, null, itemId, true, type, caseType, projectId);
            }
        }

        /// <summary>
        /// Lista las relaciones de todos los tipos que usan un SLA.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> ListRelationbySLA(int slaId)
        {
            return ListRelations(null, slaId, null, null);
        }

        /// <summary>
        /// Lista las relaciones de todos los tipos de un servicio.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> ListRelationbyService(int serviceId)
        {
            return ListRelations(serviceId, null, null, null);
        }

        /// <summary>
        /// Lista todas las relaciones.
        /// </summary>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> ListRelations()
        {
            return ListRelations(null, null, null, null);
        }

        /// <summary>
        /// Lista las relaciones del tipo indicado, o de todos los tipos si no se indica.
        /// </summary>
        private List<SlaRelationInfo> ListRelations(int? serviceId, int? slaId, int? itemId, RenlazaType? type, int? projectId = null)
        {
            var result = new List<SlaRelationInfo>();
            if (type == null || type == RenlazaType.Client)
                result.AddRange(moduleUser.List(serviceId, slaId, itemId, type, projectId));
            if (type == null || type == RenlazaType.Company || type == RenlazaType.Provider)
                result.AddRange(moduleCompany.List(serviceId, slaId, itemId, type, projectId));
            if (type == null || type == RenlazaType.ConfigurationItem)
                result.AddRange(moduleCi.List(serviceId, slaId, itemId, type, projectId));
            if (type == null || (type != RenlazaType.Client && type != RenlazaType.Company && type != RenlazaType.Provider && type != RenlazaType.ConfigurationItem))
                result.AddRange(moduleGroup.List(serviceId, slaId, itemId, type, projectId));
            return result;
        }

        #endregion

        #region ISearchable, IApprovable

        /// <summary>
        /// Valores para buscar acuerdos en el consultor: SLA, OLA o UC según el campo buscado.
        /// </summary>
        [ExceptionCallHandler]
        public List<SearchValue> ListSearchValues(string filter, int projectId, int modelId, RenlazaType type, string searchType)
        {
            var contractType = RenlazaType.SLA;
            switch (searchType)
            {
                case "OlaId":
                    contractType = RenlazaType.OLA;
                    break;
                case "UcId":
                    contractType = RenlazaType.UC;
                    break;
            }

            return moduleOpened.List(filter, projectId, contractType)
                .Select(x => new SearchValue { Name = x.Name, Id = x.Id.ToString() }).ToList();
        }

        /// <summary>
        /// Aprueba el SLA: lo pasa al estado indicado.
        /// </summary>
        public void Approve(int itemId, int stateId, int? reasonId, DateTime now, int userId)
        {
            var sla = new SlaOpenedInfo(moduleOpened.GetObject(itemId))
            {
                StateId = stateId,
                ReasonId = reasonId,
                ModifiedDate = now,
                ModifierId = userId
            };
            this.Update(sla);
        }

        #endregion
    }
}
