using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access {

    /// <summary>
    /// Genera el acceso a la informacion relacionada con GroupInfo
    /// </summary>
    public class GroupDAO : BaseDAO<GroupInfo, BaseContext>
    {
        /// <summary>
        /// Inicializacion de la clase.
        /// </summary>
        /// <param name="context">Contexto de datos</param>
        public GroupDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Eliminar un registro
        /// </summary>
        /// <param name="id">Identificador del registro</param>
        public void Delete(int id)
        {
            // Only Id is set on the stub handed to the base Delete.
            Delete(new GroupInfo { Id = id });
        }

        /// <summary>
        /// Obtiene un registro especifico
        /// </summary>
        /// <param name="id">Identificador del registro</param>
        /// <returns>Registro encontrado</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.GlobalManagmentPolicy)]
        public virtual GroupInfo GetObject(int id)
        {
            // This is an inner join with Users, so a group whose UserId has no user row is not
            // found and null is returned. The anonymous type is materialized before building
            // GroupInfo because LINQ to Entities can't construct a mapped entity type in a query.
            // UserName comes from the owning user.
            var filter = context.Groups.Where(x => x.Id == id).Join(context.Users, x => x.UserId, y => y.Id, (x, y) => new { x.Id, x.Name, x.UserId, x.Active, x.Description, x.GuidLDAP, UserName = y.Name }).ToList();
            // At most one group has this Id, so FirstOrDefault returns it or null.
            return filter.Select(z => new GroupInfo() { Id = z.Id, Name = z.Name, UserId = z.UserId, Active = z.Active, Description = z.Description, GuidLDAP = z.GuidLDAP, UserName = z.UserName }).FirstOrDefault();
        }

        /// <summary>
        /// Modifica un registro.
        /// </summary>
        /// <param name="record">Datos del registro</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.GlobalManagmentPolicy)]
        public override void Update(GroupInfo record)
        {
            // record is attached as Modified, so every column is written except GuidLDAP, which
            // the next line excludes. The stored GuidLDAP is kept whatever value record carries.
            context.Entry(record).State = System.Data.Entity.EntityState.Modified;
            context.Entry(record).Property(x => x.GuidLDAP).IsModified = false;
            context.SaveChanges();
        }

        /// <summary>
        /// Clausula where
        /// </summary>
        /// <param name="text">Cadena de busqueda</param>
        /// <returns>Expresion de filtro</returns>
        public Expression<Func<GroupInfo, bool>> WhereClause(string text)
        {
            // Busqueda
            text = text.Trim().ToUpper();

            // 'ToUpper' se usa para hacer el filtro de con contains
            return x => x.Name.ToUpper().Contains(text) ||
            x.Description.ToUpper().Contains(text) ||
            (from u in context.Users
             where u.Name.ToUpper().Contains(text)
             select u.Id).Contains(x.UserId);
        }

        /// <summary>
        /// Clausula general
        /// </summary>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Expresion de filtro</returns>
        public Expression<Func<GroupInfo, bool>> GeneralClause(bool onlyActive, RenlazaType? type = default(RenlazaType?), int? projectId = default(int?))
        {
            // The clause starts always-true so each condition below can be appended with And. With
            // onlyActive false and no project or type, every group matches.
            Expression<Func<GroupInfo, bool>> query = x => true;

            if (onlyActive)
            {
                // Active is stored as a number, and only 1 counts as active here.
                query = query.And(x => x.Active == 1);
            }

            // Por proyecto
            if (projectId != null && type != null)
            {
                // When both are given, the group must have a ProjectGroups row for that project
                // with that type.
                query = query.And(x => (from s in context.ProjectGroups
                                        where s.ProjectId == projectId.Value && s.Type == type.Value
                                        select s.GroupId).Contains(x.Id));
            }
            else if (projectId != null && !(type != null))
            {
                // With only the project, a ProjectGroups row for the project with any type is
                // enough.
                query = query.And(x => (from s in context.ProjectGroups
                                        where s.ProjectId == projectId.Value
                                        select s.GroupId).Contains(x.Id));
            }
            else if (!(projectId != null) && type != null)
            {
                // With only the type, a ProjectGroups row of that type in any project is enough.
                // With neither, no membership filter applies.
                query = query.And(x => (from s in context.ProjectGroups
                                        where s.Type == type.Value
                                        select s.GroupId).Contains(x.Id));
            }

            return query;
        }

        /// <summary>
        /// Lista de registros
        /// </summary>
        /// <param name="filter">filtro de la lista</param>
        /// <returns>Registros ordenados por nombre</returns>
        public override List<GroupInfo> List(Expression<Func<GroupInfo, bool>> filter = null)
        {
            // Sorting by Name runs in memory on the list base.List returns, so every listing in
            // this class comes back ordered by name.
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Lista de registros pasando la condicional para la busqueda filtrada
        /// </summary>
        /// <param name="filter">Cadena de busqueda</param>
        /// <param name="onlyActive">Active</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListSearch(string filter, bool onlyActive)
        {
            // There is no project or type restriction, so groups of any project match. filter must
            // not be null because WhereClause trims it.
            return List(GeneralClause(onlyActive).And(WhereClause(filter)));
        }

        /// <summary>
        /// Lista de registros filtrando por aprobacion
        /// </summary>
        /// <param name="voteId">Identificador del registro</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyVote(int voteId, bool onlyActive, RenlazaType? type = default(RenlazaType?), int? projectId = default(int?))
        {
            // This selects groups linked to the approval through ApprovalGroups, further limited
            // by the general clause.
            Expression<Func<GroupInfo, bool>> GroupVote = x => (from s in context.ApprovalGroups
                                                                where s.ApprovalId == voteId
                                                                select s.GroupId).Contains(x.Id);
            return List(GeneralClause(onlyActive, type, projectId).And(GroupVote));
        }

        /// <summary>
        /// Lista de registros filtrando por servicios
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyService(int serviceId, bool onlyActive, RenlazaType? type = default(RenlazaType?), int? projectId = default(int?))
        {
            Expression<Func<GroupInfo, bool>> GroupService = x => (from s in context.ServiceGroupOpeneds
                                                                   where s.ServiceId == serviceId
                                                                   select s.GroupId).Contains(x.Id);
            // This matches groups with an opened link to the service, whatever the link's profile.
            return List(GeneralClause(onlyActive, type, projectId).And(GroupService));
        }

        /// <summary>
        /// Lista de registros filtrando por servicios y perfil
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="profileIds">Identificadores del perfil</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyServiceProfile(int serviceId, bool onlyActive, RenlazaType? type = default(RenlazaType?),
            int? projectId = default(int?), int[] profileIds = null)
        {
            // The always-true start is always replaced by one of the branches below.
            Expression<Func<GroupInfo, bool>> GroupServiceProfile = x => true;

            if (profileIds != null)
            {
                // profileIds is sent as an IN list: null means any profile, and an empty array
                // matches no groups.
                GroupServiceProfile = x => (from s in context.ServiceGroupOpeneds
                                            where s.ServiceId == serviceId && profileIds.Contains(s.ProfileId)
                                            select s.GroupId).Contains(x.Id);
            }
            else
            {
                GroupServiceProfile = x => (from s in context.ServiceGroupOpeneds
                                            where s.ServiceId == serviceId
                                            select s.GroupId).Contains(x.Id);
            }
            return List(GeneralClause(onlyActive, type, projectId).And(GroupServiceProfile));
        }

        /// <summary>
        /// Lista de registros filtrando por proyecto y perfil
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <param name="profileId">Perfil</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyProjectProfile(int projectId, bool onlyActive, RenlazaType? type = default(RenlazaType?), int? profileId = default(int?))
        {
            // projectId also goes into GeneralClause, so a group must appear both in ProjectGroups
            // for the project, and for the type if one is given, and in GroupProjects.
            Expression<Func<GroupInfo, bool>> GroupProjectProfile = x => true;

            if (profileId != null)
            {
                // A null profileId means any profile of the project.
                GroupProjectProfile = x => (from s in context.GroupProjects
                                            where s.ProjectId == projectId && s.ProfileId == profileId
                                            select s.GroupId).Contains(x.Id);
            }
            else
            {
                GroupProjectProfile = x => (from s in context.GroupProjects
                                            where s.ProjectId == projectId
                                            select s.GroupId).Contains(x.Id);
            }

            // Se pasa la subquery de la busqueda al 'where'
            return List(GeneralClause(onlyActive, type, projectId).And(GroupProjectProfile));
        }

        /// <summary>
        /// Lista de registros filtrando por servicios y estado del servicio
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <param name="stateId">Identificador del estado del servicio</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyServiceState(int serviceId, bool onlyActive, RenlazaType? type = default(RenlazaType?), int? projectId = default(int?), int? stateId = default(int?))
        {
            Expression<Func<GroupInfo, bool>> GroupServiceStateOpened = x => true;

            if (stateId != null)
            {
                // When the status's Behavior is null, every opened link of the service passes.
                // Otherwise only links whose ProfileId equals Behavior pass; for example, Behavior
                // 3 keeps links with ProfileId 3. An unknown stateId empties both subqueries and
                // returns no groups.
                GroupServiceStateOpened = x => (from s in context.ServiceGroupOpeneds
                                                where s.ServiceId == serviceId &&
                                                ((from y in context.Status
                                                  where y.Id == stateId.Value
                                                  select y.Behavior).Contains(null) ||
                                                 (from y in context.Status
                                                  where y.Id == stateId.Value
                                                  select y.Behavior.Value).Contains(s.ProfileId))
                                                select s.GroupId).Contains(x.Id);
            }
            else
            {
                // Without a state, every opened link of the service counts regardless of profile.
                GroupServiceStateOpened = x => (from s in context.ServiceGroupOpeneds
                                                where s.ServiceId == serviceId
                                                select s.GroupId).Contains(x.Id);
            }
            return List(GeneralClause(onlyActive, type, projectId).And(GroupServiceStateOpened));
        }

        /// <summary>
        /// Lista de registros filtrando por servicios cerrados
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyClosedService(int serviceId, bool onlyActive, RenlazaType? type = default(RenlazaType?), int? projectId = default(int?))
        {
            // This works like ListbyService but goes through ServiceGroupCloseds.
            Expression<Func<GroupInfo, bool>> GroupServiceClosed = x => (from s in context.ServiceGroupCloseds
                                                                         where s.ServiceId == serviceId
                                                                         select s.GroupId).Contains(x.Id);
            return List(GeneralClause(onlyActive, type, projectId).And(GroupServiceClosed));
        }

        /// <summary>
        /// Lista de registros filtrando por servicios cerrados y perfil
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="profileIds">Identificadores del perfil</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyClosedServiceProfile(int serviceId, bool onlyActive, RenlazaType? type = default(RenlazaType?),
            int? projectId = default(int?), int[] profileIds = null)
        {
            Expression<Func<GroupInfo, bool>> GroupServiceClosedProfile = x => true;

            if (profileIds != null)
            {
                // The profile rule is the same as in ListbyServiceProfile: a null array means any
                // profile, and an empty array matches nothing.
                GroupServiceClosedProfile = x => (from s in context.ServiceGroupCloseds
                                                  where s.ServiceId == serviceId && profileIds.Contains(s.ProfileId)
                                                  select s.GroupId).Contains(x.Id);
            }
            else
            {
                GroupServiceClosedProfile = x => (from s in context.ServiceGroupCloseds
                                                  where s.ServiceId == serviceId
                                                  select s.GroupId).Contains(x.Id);
            }

            return List(GeneralClause(onlyActive, type, projectId).And(GroupServiceClosedProfile));
        }

        /// <summary>
        /// Lista de registros filtrando por servicios cerrados y estado de servicios
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <param name="stateId">Identificador del estado del servicio</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyClosedServiceState(int serviceId, bool onlyActive, RenlazaType? type = default(RenlazaType?), int? projectId = default(int?), int? stateId = default(int?))
        {
            Expression<Func<GroupInfo, bool>> GroupServiceStateClosed = x => true;

            if (stateId != null)
            {
                // The Behavior rule is the same as in ListbyServiceState, applied to the closed
                // links.
                GroupServiceStateClosed = x => (from s in context.ServiceGroupCloseds
                                                where s.ServiceId == serviceId &&
                                                ((from y in context.Status
                                                  where y.Id == stateId.Value
                                                  select y.Behavior).Contains(null) ||
                                                 (from y in context.Status
                                                  where y.Id == stateId.Value
                                                  select y.Behavior.Value).Contains(s.ProfileId))
                                                select s.GroupId).Contains(x.Id);
            }
            else
            {
                GroupServiceStateClosed = x => (from s in context.ServiceGroupCloseds
                                                where s.ServiceId == serviceId
                                                select s.GroupId).Contains(x.Id);
            }

            return List(GeneralClause(onlyActive, type, projectId).And(GroupServiceStateClosed));
        }

        /// <summary>
        /// Lista de registros filtrando los que no sean del servicio
        /// </summary>
        /// <param name="filter">Filtro de busqueda</param>
        /// <param name="projectId">Proyecto donde se buscara la solicitud</param>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="type">Tipo</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="profileIds">Identificador de perfil</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> SearchnoService(string filter, int projectId, int serviceId, RenlazaType type, bool onlyActive = false, int[] profileIds = null)
        {
            Expression<Func<GroupInfo, bool>> GroupNoService = x => true;

            if (profileIds != null)
            {
                // This excludes only groups linked to the service under one of these profiles, so
                // a group linked under another profile is still returned. An empty array excludes
                // nothing.
                GroupNoService = x => !(from s in context.ServiceGroupOpeneds
                                        where s.ServiceId == serviceId && profileIds.Contains(s.ProfileId)
                                        select s.GroupId).Contains(x.Id);
            }
            else
            {
                // Without profiles, any opened link to the service excludes the group.
                GroupNoService = x => !(from s in context.ServiceGroupOpeneds
                                        where s.ServiceId == serviceId
                                        select s.GroupId).Contains(x.Id);
            }

            // The general clause, the text match and the exclusion must all hold, and filter must
            // not be null.
            return List(GeneralClause(onlyActive, type, projectId).And(WhereClause(filter).And(GroupNoService)));
        }

        /// <summary>
        /// Lista de registros filtrando por usuario
        /// </summary>
        /// <param name="userId">Identificador del usaurio</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyUser(int userId, bool onlyActive, RenlazaType? type = default(RenlazaType?), int? projectId = default(int?))
        {
            // This selects groups the user belongs to through UserGroups.
            Expression<Func<GroupInfo, bool>> GroupUser = x => (from s in context.UserGroups
                                                                where s.UserId == userId
                                                                select s.GroupId).Contains(x.Id);
            return List(GeneralClause(onlyActive, type, projectId).And(GroupUser));
        }

        /// <summary>
        /// Lista de registros que no tengan el usuario
        /// </summary>
        /// <param name="filter">Filtro de busqueda</param>
        /// <param name="projectId">Proyecto donde se buscara la solicitud</param>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="type">Tipo</param>
        /// <param name="onlyActive">Active</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> SearchnoUser(string filter, int projectId, int userId, RenlazaType type, bool onlyActive = false)
        {
            // This selects groups the user is not yet a member of, limited by project, type and
            // the text match.
            Expression<Func<GroupInfo, bool>> GroupNoUser = x => !(from s in context.UserGroups
                                                                   where s.UserId == userId
                                                                   select s.GroupId).Contains(x.Id);
            return List(GeneralClause(onlyActive, type, projectId).And(WhereClause(filter).And(GroupNoUser)));
        }

        /// <summary>
        /// Lista de registros filtrando por proyecto
        /// </summary>
        /// <param name="projectId">Proyecto</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyProject(int projectId, bool onlyActive, RenlazaType type)
        {
            // type is not nullable here, so GeneralClause always takes the project-and-type
            // branch.
            return List(GeneralClause(onlyActive, type, projectId));
        }

        /// <summary>
        /// Lista de registro filtrado por proyecto
        /// </summary>
        /// <param name="filter">Cadena de busqueda</param>
        /// <param name="projectId">Proyecto</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> SearchbyProject(string filter, int projectId, bool onlyActive, RenlazaType type)
        {
            // This combines project-and-type membership with the text match on name, description
            // or the owning user's name.
            return List(GeneralClause(onlyActive, type, projectId).And(WhereClause(filter)));
        }

        /// <summary>
        /// Lista de registros filtrando que no sean del proyecto
        /// </summary>
        /// <param name="filter">Cadena de busqueda</param>
        /// <param name="projectId">Proyecto</param>
        /// <param name="type">Tipo</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> SearchnoProject(string filter, int projectId, RenlazaType type)
        {
            Expression<Func<GroupInfo, bool>> GroupNoProject = x => !(from s in context.ProjectGroups
                                                                      where s.ProjectId == projectId && s.Type == type
                                                                      select s.GroupId).Contains(x.Id);

            // There is no GeneralClause, so active and inactive groups both match; only groups
            // already in the given project with this type are excluded.
            return List(WhereClause(filter).And(GroupNoProject));
        }

        /// <summary>
        /// Lista de registros del proyecto asociados a un perfil distinto al indicado
        /// </summary>
        /// <param name="filter">Cadena de busqueda</param>
        /// <param name="projectId">Proyecto</param>
        /// <param name="profileId">Perfil</param>
        /// <param name="type">Tipo</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> SearchnoProfile(string filter, int projectId, int profileId, RenlazaType type)
        {
            // This is not a negation: it returns groups linked to the project and type under a
            // different profile. A group linked under both profileId and another profile still
            // appears.
            Expression<Func<GroupInfo, bool>> GroupNoProfile = x => (from s in context.ProjectGroups
                                                                     where s.ProjectId == projectId && s.Type == type && s.ProfileId != profileId
                                                                     select s.GroupId).Contains(x.Id);

            return List(WhereClause(filter).And(GroupNoProfile));
        }

        /// <summary>
        /// Lista de registros filtrando por proyecto perfil
        /// </summary>
        /// <param name="projectId">IDENTIFICADOR del proyecto</param>
        /// <param name="profileId">Perfil</param>
        /// <param name="type">Tipo</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyProfile(int projectId, int profileId, RenlazaType type)
        {
            // There is no active filter, so inactive groups linked with this project, type and
            // profile are returned too.
            Expression<Func<GroupInfo, bool>> subquery = x => (from s in context.ProjectGroups
                                                               where s.ProjectId == projectId && s.Type == type && s.ProfileId == profileId
                                                               select s.GroupId).Contains(x.Id);

            return List(subquery);
        }

        /// <summary>
        /// Lista de registros filterando que no sean en vista
        /// </summary>
        /// <param name="filter">Cadena de busqueda</param>
        /// <param name="projectId">Proyecto</param>
        /// <param name="viewId">Identificador de la vsita</param>
        /// <param name="type">Tipo</param>
        /// <param name="onlyActive">Active</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> SearchnoView(string filter, int projectId, int viewId, RenlazaType type, bool onlyActive = false)
        {
            // The exclusion looks only at ViewId in GroupViews; the project and type limits come
            // from GeneralClause.
            Expression<Func<GroupInfo, bool>> GroupNoView = x => !(from s in context.GroupViews
                                                                   where s.ViewId == viewId
                                                                   select s.GroupId).Contains(x.Id);
            return List(GeneralClause(onlyActive, type, projectId).And(WhereClause(filter).And(GroupNoView)));
        }

        /// <summary>
        /// Lista de registros filtrando por vista
        /// </summary>
        /// <param name="viewId">Identificador de la vista</param>
        /// <param name="onlyActive">Active</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Registros encontrados</returns>
        public List<GroupInfo> ListbyView(int viewId, bool onlyActive, RenlazaType? type = default(RenlazaType?), int? projectId = default(int?))
        {
            // This selects groups linked to the view through GroupViews, further limited by the
            // general clause.
            Expression<Func<GroupInfo, bool>> GroupView = x => (from s in context.GroupViews
                                                                where s.ViewId == viewId
                                                                select s.GroupId).Contains(x.Id);
            return List(GeneralClause(onlyActive, type, projectId).And(GroupView));
        }
    }
}
