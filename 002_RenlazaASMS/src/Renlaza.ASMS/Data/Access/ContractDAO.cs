using Renlaza.Common;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.ASMS.Data.Access
{

    /// <summary>
    /// DAO para acceder a la fuente de datos de los contratos
    /// </summary>
    public class ContractDAO : BaseDAO<ContractInfo, BaseContext>
    {
        public ContractDAO(BaseContext context) : base(context)
        {
        }

        public void Delete(int id)
        {
            Delete(new ContractInfo { Id = id });
        }

        [ExceptionCallHandler]
        public override void Update(ContractInfo item)
        {
            // Reuse an instance already tracked by this context. Attaching a second object with
            // the same key throws in Entity Framework, so when one is found its values are copied
            // over instead.
            var obj = context.Contracts.Local.FirstOrDefault(x => x.Id == item.Id);
            if (obj != null)
            {
                // SetValues copies the scalar properties of item onto the tracked instance. Only
                // properties whose values differ are flagged as modified.
                context.Entry(obj).CurrentValues.SetValues(item);
                // ClassId is never written by Update. Its stored value stays whatever item
                // carries.
                context.Entry(obj).Property(x => x.ClassId).IsModified = false;
            }
            else
            {
                // An untracked item is attached with every property flagged as modified, so each
                // column is written from item. Null fields in item overwrite stored values.
                context.Entry(item).State = EntityState.Modified;
                context.Entry(item).Property(x => x.ClassId).IsModified = false;
            }

            // Commits at once. Any other pending change in the shared context is saved in the same
            // call.
            context.SaveChanges();
        }

        /// <summary>
        /// Obtiene un contrato por su identificador
        /// </summary>
        /// <param name="id">Identificador del contrato</param>
        /// <returns>Contrato</returns>
        public ContractInfo GetObject2(int id)
        {
            // Calls the base lookup, not the joined GetObject below, so the name and color fields
            // come from the base implementation.
            var result = base.GetObject(id);
            return result;
        }

        /// <summary>
        /// Obtiene un contrato por su identificador
        /// </summary>
        /// <param name="id">Identificador del contrato</param>
        /// <returns>Contrato</returns>
        [ExceptionCallHandler]
        public virtual ContractInfo GetObject(int id)
        {
            // Company is an inner join, so a contract whose CompanyId matches no company row is
            // not found. Status and user are left joins (GroupJoin plus DefaultIfEmpty), so a
            // missing status or user only leaves StateName, StringStatusColor or UserName null.
            var join1 = context.Contracts.Where(x => x.Id == id)
                .Join(context.Companies, x => x.CompanyId, y => y.Id, (x, y) => new { x, CompanyName = y.Name })
                .GroupJoin(context.Status, x => x.x.StateId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, StateName = m.Name, StringStatusColor = m.BackgroundColorRgb }))
                .GroupJoin(context.Users, x => x.x.x.UserId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, UserName = m.Name }));

            // The rows are materialized before building ContractInfo because LINQ to Entities
            // cannot construct a mapped entity type inside a query. Returns null when no contract
            // has the id. ModelName is not filled here.
            return join1.ToList().Select(z =>
                     new ContractInfo
                     {
                         Id = z.x.x.x.Id,
                         Name = z.x.x.x.Name,
                         CompanyId = z.x.x.x.CompanyId,
                         StartDate = z.x.x.x.StartDate,
                         EndDate = z.x.x.x.EndDate,
                         Day = z.x.x.x.Day,
                         Value = z.x.x.x.Value,
                         Description = z.x.x.x.Description,
                         HasAlarm = z.x.x.x.HasAlarm,
                         StateId = z.x.x.x.StateId,
                         ModelId = z.x.x.x.ModelId,
                         TypeId = z.x.x.x.TypeId,
                         ClassId = z.x.x.x.ClassId,
                         UserId = z.x.x.x.UserId,
                         ScheduleFlag = z.x.x.x.ScheduleFlag,
                         TemplateId = z.x.x.x.TemplateId,
                         ModifierId = z.x.x.x.ModifierId,
                         ModifiedDate = z.x.x.x.ModifiedDate,
                         CompanyName = z.x.x.CompanyName,
                         UserName = z.UserName,
                         StateName = z.x.StateName,
                         StringStatusColor = z.x.StringStatusColor
                     }).FirstOrDefault();

        }

        /// <summary>
        /// Obtiene todos los contratos
        /// </summary>
        /// <param name="filter">Predicado para filtrar la consulta</param>
        /// <returns>Lista de contratos</returns>
        [ExceptionCallHandler]
        public override List<ContractInfo> List(Expression<Func<ContractInfo, bool>> filter = null)
        {
            // A null filter becomes an always-true predicate, so Where always receives an
            // expression.
            filter = filter ?? (x => true);

            // Same join shape as GetObject, but with the model left join instead of the user join.
            // Company stays an inner join, so contracts without a matching company never appear in
            // any list built on this method.
            var join1 = context.Contracts.Where(filter)
                .Join(context.Companies, x => x.CompanyId, y => y.Id, (x, y) => new { x, CompanyName = y.Name })
                .GroupJoin(context.Status, x => x.x.StateId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, StateName = m.Name, StringStatusColor = m.BackgroundColorRgb }))
                .GroupJoin(context.Models, x => x.x.x.ModelId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, ModelName = m.Name }))
                .OrderBy(z => z.x.x.x.Name);

            // UserName, ModifierId and ModifiedDate are not copied here, so listed contracts leave
            // them at their defaults.
            return join1.ToList().Select(z =>
                    new ContractInfo
                    {
                        Id = z.x.x.x.Id,
                        Name = z.x.x.x.Name,
                        CompanyId = z.x.x.x.CompanyId,
                        StartDate = z.x.x.x.StartDate,
                        EndDate = z.x.x.x.EndDate,
                        Day = z.x.x.x.Day,
                        Value = z.x.x.x.Value,
                        Description = z.x.x.x.Description,
                        HasAlarm = z.x.x.x.HasAlarm,
                        StateId = z.x.x.x.StateId,
                        ModelId = z.x.x.x.ModelId,
                        TypeId = z.x.x.x.TypeId,
                        ClassId = z.x.x.x.ClassId,
                        UserId = z.x.x.x.UserId,
                        ScheduleFlag = z.x.x.x.ScheduleFlag,
                        TemplateId = z.x.x.x.TemplateId,
                        CompanyName = z.x.x.CompanyName,
                        StateName = z.x.StateName,
                        StringStatusColor = z.x.StringStatusColor,
                        ModelName = z.ModelName
                    })
                    .ToList();
        }

        /// <summary>
        /// Cadena de filtro utilizada para consultar los contratos
        /// </summary>
        /// <param name="text">Texto de filtrado</param>
        /// <returns>Expresión lambda para realizar la consulta</returns>
        private Expression<Func<ContractInfo, bool>> WhereClause(string text)
        {
            // text must not be null, since Trim is called on it. Both sides are upper-cased so the
            // match ignores case whatever the database collation.
            text = text.Trim().ToUpper();
            // Also matches when Description contains the text, even if Name does not.
            return x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text);
        }


        /// <summary>
        /// Realiza la busqueda de contratos
        /// </summary>
        /// <param name="filter">Texto descripción filtro</param>
        /// <returns>Lista de contratos segun filtro</returns>
        public List<ContractInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        /// <summary>
        /// Consulta los contratos hijos de un contrato
        /// </summary>
        /// <param name="contractId">Id del contrato padre</param>
        /// <param name="type">Tipo de contratos a consultar</param>
        /// <returns>Retorna la lista de contratos</returns>
        public List<ContractInfo> ListbyContract(int contractId, RenlazaType type)
        {
            var filterAttachment = context.ContractSelfs;
            // Only builds a query; nothing runs here. linq is composed into the List call as a
            // subquery, so the whole lookup runs as one SQL statement.
            var linq = context.Contracts.Where(x =>
                                               x.TypeId == (int)type &&
                                               filterAttachment.Where(s => s.ParentId == contractId).Select(s => s.ChildId).Contains(x.Id)
                        ).Select(x => x.Id);
            // Children are found through ContractSelfs with contractId as ParentId. The type test
            // is repeated in the outer predicate.
            return List(x => x.TypeId == (int)type && linq.Contains(x.Id));
        }

        /// <summary>
        /// Consulta los contratos relacionados al proyecto
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Retorna la lista de contratos</returns>
        public List<ContractInfo> ListByProject(int projectId)
        {
            var linqConsultaProyecto = context.Contracts.Where(x => context.ContractProjects.Where(s => s.ProjectId == projectId)
                                                                                          .Select(s => s.ContractId)
                                                                                          .Contains(x.Id)
                                                                  ).Select(x => x.Id);
            // The contract ids linked to the project are read from ContractProjects inside the
            // same SQL query.
            return List(x => linqConsultaProyecto.Contains(x.Id));
        }

        /// <summary>
        /// Consulta los contratos relacionados al proyecto
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo de contrato</param>
        /// <returns>Retorna la lista de contratos</returns>
        public List<ContractInfo> ListByProject(int projectId, RenlazaType type)
        {
            var linqConsultaProyecto = context.Contracts.Where(x => x.TypeId == (int)type &&
                                                                  context.ContractProjects.Where(s => s.ProjectId == projectId)
                                                                                          .Select(s => s.ContractId)
                                                                                          .Contains(x.Id)
                                                              ).Select(x => x.Id);
            return List(x => x.TypeId == (int)type && linqConsultaProyecto.Contains(x.Id));
        }

        /// <summary>
        /// Consulta los contratos relacionados a un proveedor y a un proyecto
        /// </summary>
        /// <param name="providerId">Proveedor Id</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Contratos del proveedor(Outsourcing) relacionados a un proyecto</returns>
        public List<ContractInfo> ListByProvider(int providerId, int projectId)
        {
            // Filters by CompanyId as the provider and by project link. Unlike the other project
            // queries, contract type is not checked.
            var linqConsultaProyecto = context.Contracts.Where(x => x.CompanyId == providerId &&
                                                                  context.ContractProjects.Where(s => s.ProjectId == projectId)
                                                                                          .Select(s => s.ContractId)
                                                                                          .Contains(x.Id)
                                                              ).Select(x => x.Id);
            return List(x => linqConsultaProyecto.Contains(x.Id));
        }

        /// <summary>
        /// Permite listar plantillas de contratos que estan relacionados al SLA proporcionado
        /// </summary>
        /// <param name="slaId">Identificador del SLA</param>
        /// <param name="type">Tipo de contrato a listar</param>
        /// <returns>Lista de contratos</returns>
        public List<ContractInfo> ListbySLA(int slaId, RenlazaType type)
        {
            // contractIds stays an IQueryable, so Contains becomes a SQL subquery rather than a
            // list loaded into memory.
            var contractIds = context.ContractSlaOpeneds.Where(s => s.SlaId == slaId)
                                                        .Select(s => s.ContractId);
            return List(x => x.TypeId == (int)type && contractIds.Contains(x.Id));
        }

        /// <summary>
        /// Permite listar plantillas de contratos que estan relacionados al SLA cerrado proporcionado
        /// </summary>
        /// <param name="slaId">Identificador del SLA</param>
        /// <param name="type">Tipo de contrato a listar</param>
        /// <returns>Lista de contratos</returns>
        public List<ContractInfo> ListbyClosedSLA(int slaId, RenlazaType type)
        {
            // Same as ListbySLA but reads the closed SLA links.
            var contractIds = context.ContractSlaCloseds.Where(s => s.SlaId == slaId)
                                                        .Select(s => s.ContractId);
            return List(x => x.TypeId == (int)type && contractIds.Contains(x.Id));
        }

        /// <summary>
        /// Permite listar plantillas de contratos que estan relacionados al servicio proporcionado
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="type">Tipo de contrato a listar</param>
        /// <returns>Lista de contratos</returns>
        public List<ContractInfo> ListbyService(int serviceId, RenlazaType type)
        {
            var contractIds = context.ContractServiceOpeneds.Where(s => s.ServiceId == serviceId)
                                                            .Select(s => s.ContractId);
            return List(x => x.TypeId == (int)type && contractIds.Contains(x.Id));
        }

        /// <summary>
        /// Permite listar plantillas de contratos que estan relacionados al servicio cerrado proporcionado
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="type">Tipo de contrato a listar</param>
        /// <returns>Lista de contratos</returns>
        public List<ContractInfo> ListbyClosedService(int serviceId, RenlazaType type)
        {
            var contractIds = context.ContractServiceCloseds.Where(s => s.ServiceId == serviceId)
                                                            .Select(s => s.ContractId);
            return List(x => x.TypeId == (int)type && contractIds.Contains(x.Id));
        }

        /// <summary>
        /// Permite listar plantillas de contratos que estan relacionados al ci proporcionado
        /// </summary>
        /// <param name="ciId">Identificador del ci</param>
        /// <param name="type">Tipo de contrato a listar</param>
        /// <returns>Lista de contratos</returns>
        public List<ContractInfo> ListbyCi(int ciId, RenlazaType type)
        {
            var contractIds = context.ContractCIOpeneds.Where(s => s.CIId == ciId)
                                                       .Select(s => s.ContractId);
            return List(x => x.TypeId == (int)type && contractIds.Contains(x.Id));
        }

        /// <summary>
        /// Permite listar plantillas de contratos que estan relacionados al ci cerrado proporcionado
        /// </summary>
        /// <param name="ciId">Identificador del ci</param>
        /// <param name="type">Tipo de contrato a listar</param>
        /// <returns>Lista de contratos</returns>
        public List<ContractInfo> ListbyClosedCi(int ciId, RenlazaType type)
        {
            var contractIds = context.ContractCICloseds.Where(s => s.CIId == ciId)
                                                       .Select(s => s.ContractId);
            return List(x => x.TypeId == (int)type && contractIds.Contains(x.Id));
        }

        /// <summary>
        /// Permite listar plantillas de contratos que no estan relacionados al SLA proporcionado
        /// </summary>
        /// <param name="filter">Texto del filtro</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="slaId">Identificador del SLA</param>
        /// <param name="type">Tipo de contrato a listar</param>
        /// <returns>Lista de contratos</returns>
        public List<ContractInfo> SearchnoSLA(string filter, int projectId, int slaId, RenlazaType type)
        {
            // Contracts already linked to the SLA are excluded below.
            var contractIds = context.ContractSlaOpeneds.Where(s => s.SlaId == slaId)
                                                        .Select(s => s.ContractId);

            var linqConsultaProyecto = context.ContractProjects.Where(s => s.ProjectId == projectId)
                                                               .Select(s => s.ContractId);

            // A candidate must be of the given type, not yet linked to the SLA, and linked to the
            // project.
            Expression<Func<ContractInfo, bool>> predicate = x => x.TypeId == (int)type && !contractIds.Contains(x.Id) && linqConsultaProyecto.Contains(x.Id);
            return List(WhereClause(filter).And(predicate));
        }

        /// <summary>
        /// Permite listar plantillas de contratos que no estan relacionados al servicio proporcionado
        /// </summary>
        /// <param name="filter">Texto del filtro</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="type">Tipo de contrato a listar</param>
        /// <returns>Lista de contratos</returns>
        public List<ContractInfo> SearchnoService(string filter, int projectId, int serviceId, RenlazaType type)
        {
            var contractIds = context.ContractServiceOpeneds.Where(s => s.ServiceId == serviceId)
                                                            .Select(s => s.ContractId);

            var linqConsultaProyecto = context.ContractProjects.Where(s => s.ProjectId == projectId)
                                                               .Select(s => s.ContractId);

            // Same rule as SearchnoSLA, with service links in place of SLA links.
            Expression<Func<ContractInfo, bool>> predicate = x => x.TypeId == (int)type && !contractIds.Contains(x.Id) && linqConsultaProyecto.Contains(x.Id);
            return List(WhereClause(filter).And(predicate));
        }

        /// <summary>
        /// Permite listar plantillas de contratos que no estan relacionados al ci proporcionado
        /// </summary>
        /// <param name="filter">Texto del filtro</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="ciId">Identificador del ci</param>
        /// <param name="type">Tipo de contrato a listar</param>
        /// <returns>Lista de contratos</returns>
        public List<ContractInfo> SearchnoCi(string filter, int projectId, int ciId, RenlazaType type)
        {
            var contractIds = context.ContractCIOpeneds.Where(s => s.CIId == ciId)
                                                       .Select(s => s.ContractId);

            var linqConsultaProyecto = context.ContractProjects.Where(s => s.ProjectId == projectId)
                                                              .Select(s => s.ContractId);

            // Same rule as SearchnoSLA, with CI links in place of SLA links.
            Expression<Func<ContractInfo, bool>> predicate = x => x.TypeId == (int)type && !contractIds.Contains(x.Id) && linqConsultaProyecto.Contains(x.Id);
            return List(WhereClause(filter).And(predicate));
        }

        /// <summary>
        /// Lists candidates that could be attached as children of contractId.
        /// </summary>
        public List<ContractInfo> SearchnoContract(string filter, int projectId, int contractId, RenlazaType type)
        {
            var filterAttachment = context.ContractSelfs.Where(s => s.ParentId == contractId)
                                                         .Select(s => s.ChildId);

            var linqConsultaProyecto = context.ContractProjects.Where(s => s.ProjectId == projectId)
                                                               .Select(s => s.ContractId);

            // Excludes the contract itself and its existing children, and keeps only contracts of
            // the given type that are linked to the project.
            Expression<Func<ContractInfo, bool>> predicate = x => x.Id != contractId && x.TypeId == (int)type && !filterAttachment.Contains(x.Id) && linqConsultaProyecto.Contains(x.Id);
            return List(WhereClause(filter).And(predicate));
        }

        /// <summary>
        /// Realiza la busqueda de contratos por proyecto
        /// </summary>
        /// <param name="filter">Texto descripción filtro</param>
        /// <param name="projectId">Proyecto Id</param>
        /// <param name="type">Tipo de contrato</param>
        /// <returns>Lista de contratos segun filtro</returns>
        public List<ContractInfo> SearchbyProject(string filter, int projectId, RenlazaType type)
        {
            var linqConsultaProyecto = context.ContractProjects.Where(s => s.ProjectId == projectId)
                                                               .Select(s => s.ContractId);
            Expression<Func<ContractInfo, bool>> predicate = x => x.TypeId == (int)type && linqConsultaProyecto.Contains(x.Id);
            return List(WhereClause(filter).And(predicate));
        }

        /// <summary>
        /// Realiza la busqueda de contratos que no estan relacionados al proyecto
        /// </summary>
        /// <param name="filter">Texto descripción filtro</param>
        /// <param name="projectId">Proyecto Id</param>
        /// <param name="type">Tipo de contrato</param>
        /// <returns>Lista de contratos segun filtro</returns>
        public List<ContractInfo> SearchnoProject(string filter, int projectId, RenlazaType type)
        {
            var linqConsultaProyecto = context.ContractProjects.Where(s => s.ProjectId == projectId)
                                                              .Select(s => s.ContractId);
            // Keeps only contracts not linked to the project. This is the inverse of
            // SearchbyProject.
            Expression<Func<ContractInfo, bool>> predicate = x => x.TypeId == (int)type && !linqConsultaProyecto.Contains(x.Id);
            return List(WhereClause(filter).And(predicate));
        }

        /// <summary>
        /// This reverses the ContractSelfs direction. documentId is matched as ChildId, and its
        /// parents of the given type are returned.
        /// </summary>
        public List<ContractInfo> ListbyOtherDocs(int documentId, int typeId)
        {
            var contractIds = context.ContractSelfs.Where(s => s.ChildId == documentId)
                                                   .Select(s => s.ParentId);
            return List(x => x.TypeId == typeId && contractIds.Contains(x.Id));
        }

        /// <summary>
        /// Uses local time. Loads every contract of the project and filters in memory. HasAlarm is
        /// not checked.
        /// </summary>
        public List<ContractInfo> ListToExpiry(int projectId)
        {
            var now = DateTime.Now;
            // A contract is due once now reaches EndDate minus Day days. Example: with EndDate 20
            // days ahead and Day 30, the threshold was 10 days ago, so the contract is included.
            // With Day 15, the threshold is 5 days ahead, so it is excluded. Contracts with no
            // EndDate or no Day never qualify.
            return ListByProject(projectId).Where(x => x.EndDate != null && x.Day != null && x.EndDate.Value.AddDays(-x.Day.Value) <= now).ToList();
        }

        /// <summary>
        /// Obtiene los contratos con el campo Programar alarma (ScheduleFlag) falso y teniendo alarma activada
        /// </summary>
        /// <param name="now">Fecha actual</param>
        /// <returns>Lista de contratos pendientes por activar</returns>
        public List<ContractInfo> ListPending(DateTime now)
        {
            // base.List skips the joined override, so company, status and model names are not
            // filled. The null tests run in SQL so that .Value never throws in the in-memory step.
            // The AddDays comparison runs after loading because LINQ to Entities cannot translate
            // DateTime.AddDays.
            return base.List(x => x.HasAlarm && x.ScheduleFlag == false && x.EndDate != null && x.Day != null).Where(x => x.EndDate.Value.AddDays(-x.Day.Value) <= now).ToList();
        }
    }
}
