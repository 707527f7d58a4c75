namespace Renlaza.ASMS.Business.Rules
{
    using Renlaza.Common.Exceptions;
    using Data.Access;
    using Data.Context;
    using Entities;
    using Exceptions;
    using Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Security.Permissions;

    /// <summary>
    /// Grupos de trabajo
    /// </summary>
    public class Group : IGroup, ISearchable
    {
        /// <summary>
        /// Contexto de datos.
        /// </summary>
        private readonly BaseContext context;

        #region Lazy

        /// <summary>
        /// Propiedad que genera la instancia dinámicamente del módulo
        /// </summary>
        private readonly Lazy<GroupDAO> lazyModuleGroup;

        /// <summary>
        /// Propiedad que genera la instancia dinámicamente del módulo
        /// </summary>
        private readonly Lazy<ProjectGroupDAO> lazyModuleProjectGroup;

        /// <summary>
        /// Propiedad que genera la instancia dinámicamente del módulo
        /// </summary>
        private readonly Lazy<UserGroupDAO> lazyModuleUserGroup;

        /// <summary>
        /// Propiedad que genera la instancia dinámicamente del módulo
        /// </summary>
        private readonly Lazy<GroupUserDAO> lazyModuleGroupUser;

        /// <summary>
        /// Propiedad que genera la instancia dinámicamente del módulo
        /// </summary>
        private readonly Lazy<IShifts> lazyModuleShifts;

        /// <summary>
        /// Propiedad que genera la instancia dinámicamente del módulo
        /// </summary>
        private readonly Lazy<GroupViewDAO> lazyModuleGroupView;

        /// <summary>
        /// Propiedad que obtiene la instancia dinámicamente
        /// </summary>
        /// <returns>Instancia del modulo de GroupDAO</returns>
        private GroupDAO moduleGroup
        {
            get { return this.lazyModuleGroup.Value; }
        }

        /// <summary>
        /// Propiedad que obtiene la instancia dinámicamente
        /// </summary>
        /// <returns>Instancia del modulo de ProjectGroupDAO</returns>
        private ProjectGroupDAO moduleProjectGroup
        {
            get { return this.lazyModuleProjectGroup.Value; }
        }

        /// <summary>
        /// Propiedad que obtiene la instancia dinámicamente
        /// </summary>
        /// <returns>Instancia del modulo de UserGroupDAO</returns>
        private UserGroupDAO moduleUserGroup
        {
            get { return this.lazyModuleUserGroup.Value; }
        }

        /// <summary>
        /// Propiedad que obtiene la instancia dinámicamente
        /// </summary>
        /// <returns>Instancia del modulo de GroupUserDAO</returns>
        private GroupUserDAO moduleGroupUser
        {
            get { return this.lazyModuleGroupUser.Value; }
        }

        /// <summary>
        /// Propiedad que obtiene la instancia dinámicamente
        /// </summary>
        /// <returns>Instancia del modulo de IShifts</returns>
        private IShifts moduleShifts
        {
            get { return this.lazyModuleShifts.Value; }
        }

        /// <summary>
        /// Propiedad que obtiene la instancia dinámicamente
        /// </summary>
        /// <returns>Instancia del modulo de GroupViewDAO</returns>
        private GroupViewDAO moduleGroupView
        {
            get { return this.lazyModuleGroupView.Value; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Group" /> class.
        /// </summary>
        /// <param name="_context">Objeto de contexto</param>
        /// <param name="_lazyModuleGroup">Implementación del modulo de GroupDAO</param>
        /// <param name="_lazyModuleProjectGroup">Implementación del modulo de ProjectGroupDAO</param>
        /// <param name="_lazyModuleUserGroup">Implementación del modulo de UserGroupDAO</param>
        /// <param name="_lazyModuleGroupUser">Implementación del modulo de GroupUserDAO</param>
        /// <param name="_lazyModuleGroupView">Implementación del modulo de GroupViewDAO</param>
        /// <param name="_lazyModuleShifts">Implementación del modulo de IShifts</param>
        public Group(BaseContext _context, Lazy<GroupDAO> _lazyModuleGroup, Lazy<ProjectGroupDAO> _lazyModuleProjectGroup, Lazy<UserGroupDAO> _lazyModuleUserGroup, Lazy<GroupUserDAO> _lazyModuleGroupUser, Lazy<GroupViewDAO> _lazyModuleGroupView, Lazy<IShifts> _lazyModuleShifts)
        {
            // The transactions in this class are begun on this context. They cover the DAO writes
            // only if those DAOs work through the same context instance. The DAO modules
            // themselves are resolved lazily on first use.
            this.context = _context;
            this.lazyModuleGroup = _lazyModuleGroup;
            this.lazyModuleProjectGroup = _lazyModuleProjectGroup;
            this.lazyModuleUserGroup = _lazyModuleUserGroup;
            this.lazyModuleGroupUser = _lazyModuleGroupUser;
            this.lazyModuleShifts = _lazyModuleShifts;
            this.lazyModuleGroupView = _lazyModuleGroupView;
        }

        #region Métodos Tipificados

        #region Consulta

        /// <summary>
        /// Lista de grupos por servicio
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="projectId">Identificador del Proyecto</param>
        /// <param name="closed">Indica si el servicio esta cerrado.</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> ListGroupbyService(int serviceId, int? projectId = null, bool closed = false)
        {
            var result = new List<GroupInfo>();

            // closed only chooses between the closed-service and open-service queries. Both
            // branches pass true, as the non-All methods do. The ListAll variants pass false,
            // which the ListAllAreabyProject summary describes as active and inactive.
            if (closed)
            {
                result = this.moduleGroup.ListbyClosedService(serviceId, true, Entities.RenlazaType.Group, projectId);
            }
            else
            {
                result = this.moduleGroup.ListbyService(serviceId, true, Entities.RenlazaType.Group, projectId);
            }

            return result;
        }

        /// <summary>
        /// Obtiene una lista de grupos habilitados segun el estado y servicio
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="stateId">Identificador del estado de la aplicaciòn</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> ListGroupbyServiceState(int serviceId, int? stateId = null)
        {
            var result = new List<GroupInfo>();

            // If no group matches the state, the service's full group list is returned instead. A
            // caller cannot tell the state-specific result from this fallback. No project filter
            // is applied in either query.
            result = this.moduleGroup.ListbyServiceState(serviceId, true, Entities.RenlazaType.Group, null, stateId);

            if (result.Count == 0)
            {
                result = this.moduleGroup.ListbyService(serviceId, true, Entities.RenlazaType.Group, null);
            }

            return result;
        }

        /// <summary>
        /// Obtiene una lista de grupos habilitados segun perfil de usuario basado en el servicio
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="profileId">Identificador del perfil</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.List")]
        public List<GroupInfo> ListGroupbyServiceProfile(int serviceId, int? profileId = null)
        {
            var result = new List<GroupInfo>();

            List<int> profiles = null;

            // Without profileId the profile query is skipped and result stays empty. That triggers
            // the service-wide fallback below. The same fallback applies when the profile matches
            // no group.
            if (profileId.HasValue)
            {
                profiles = new List<int>();
                profiles.Add(profileId.Value);

                // The single profile id is wrapped in an array because the DAO accepts several
                // profiles. A one-element array filters by exactly that profile.
                result = this.moduleGroup.ListbyServiceProfile(serviceId, true, Entities.RenlazaType.Group, null, profiles.ToArray());
            }

            if (result.Count == 0)
            {
                result = this.moduleGroup.ListbyService(serviceId, true, Entities.RenlazaType.Group, null);
            }

            return result;
        }

        /// <summary>
        /// Obtiene una lista de grupos habilitados según perfil de usuario basado en el proyecto
        /// </summary>
        /// <param name="projectId">Identificador del proyecto asociado al grupo</param>
        /// <param name="profileId">Identificador del perfil</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.List")]
        public List<GroupInfo> ListGroupbyProjectProfile(int projectId, int? profileId = null)
        {
            var result = new List<GroupInfo>();

            // An empty profile result falls back to every group of the project. profileId may be
            // null when it reaches the DAO.
            result = this.moduleGroup.ListbyProjectProfile(projectId, true, Entities.RenlazaType.Group, profileId);

            if (result.Count == 0)
            {
                result = this.moduleGroup.ListbyProject(projectId, true, Entities.RenlazaType.Group);
            }

            return result;
        }

        /// <summary>
        /// Lista de grupos por servicio
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="projectId">Identificador del Proyecto</param>
        /// <param name="closed">indica si el servicio esta cerrado</param>
        /// <param name="profileId">ids de los perfiles asociados al usuario.</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.List")]
        public List<GroupInfo> ListAllGroupbyServiceProfile(int serviceId, int? projectId = null, bool closed = false, int[] profileId = null)
        {
            // Unlike ListGroupbyServiceProfile, there is no fallback here, so an empty result
            // stays empty. profileId is passed through as given, null included.
            var result = new List<GroupInfo>();

            if (closed)
            {
                result = this.moduleGroup.ListbyClosedServiceProfile(serviceId, false, Entities.RenlazaType.Group, projectId, profileId);
            }
            else
            {
                result = this.moduleGroup.ListbyServiceProfile(serviceId, false, Entities.RenlazaType.Group, projectId, profileId);
            }

            return result;
        }

        /// <summary>
        /// Lista de grupos por proyecto
        /// </summary>
        /// <param name="projectId">Identificador del Proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.List")]
        public List<GroupInfo> ListGroupbyProject(int projectId)
        {
            return this.moduleGroup.ListbyProject(projectId, true, Entities.RenlazaType.Group);
        }

        /// <summary>
        /// Lista de grupos por proyecto y perfil
        /// </summary>
        /// <param name="projectId">Identificador del Proyecto</param>
        /// <param name="profileId">Identificador del perfil</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> ListbyProfile(int projectId, int profileId)
        {
            return this.moduleGroup.ListbyProfile(projectId, profileId, Entities.RenlazaType.Group);
        }

        /// <summary>
        /// Lista de grupos por proyecto
        /// </summary>
        /// <param name="projectId">Identificador del Proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.List")]
        public List<GroupInfo> ListAllGroupbyProject(int projectId)
        {
            // This passes false where ListGroupbyProject passes true. Per the ListAll summaries,
            // that means active and inactive groups.
            return this.moduleGroup.ListbyProject(projectId, false, Entities.RenlazaType.Group);
        }

        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<SearchValue> ListSearchValues(string filter, int projectId, int modelId, Entities.RenlazaType type, string searchType)
        {
            List<GroupInfo> groups;
            List<SearchValue> result = new List<SearchValue>();

            // This initial value is always overwritten by the switch below.
            Entities.RenlazaType _type = Entities.RenlazaType.Group;

            // "UnitId" maps to Area. "GroupId", any other value and a null searchType all map to
            // Group, because a switch on a null string goes to default.
            switch (searchType)
            {
                case "GroupId":
                    _type = Entities.RenlazaType.Group;
                    break;
                case "UnitId":
                    _type = Entities.RenlazaType.Area;
                    break;
                default:
                    _type = Entities.RenlazaType.Group;
                    break;
            }

            // The list passes false as the ListAll methods do, so inactive entries are included as
            // well.
            groups = moduleGroup.ListbyProject(projectId, false, _type);

            foreach (GroupInfo group in groups)
            {
                SearchValue searchValue = new SearchValue();
                searchValue.Name = group.Name;
                // SearchValue carries the id as text, so the numeric id is converted with
                // ToString.
                searchValue.Id = group.Id.ToString();
                result.Add(searchValue);
            }
            return result;
        }

        /// <summary>
        /// Lista de clases de cliente  por proyecto
        /// </summary>
        /// <param name="projectId">Identificador del Proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.List")]
        public List<GroupInfo> ListAllClientGroupbyProject(int projectId)
        {
            // The same DAO serves groups, areas and client classes. Only the RenlazaType argument,
            // here ClientGroup, tells them apart.
            return this.moduleGroup.ListbyProject(projectId, false, Entities.RenlazaType.ClientGroup);
        }

        /// <summary>
        /// Lista de grupos que pertenece a la especialista
        /// </summary>
        /// <param name="userId">Identificador del Usuario</param>
        /// <param name="projectId">Identificador del Proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> ListGroupbySpecialist(int userId, int? projectId = null)
        {
            return this.moduleGroup.ListbyUser(userId, true, Entities.RenlazaType.Group, projectId);
        }

        /// <summary>
        /// Lista de todos los grupos que pertenece a la especialista
        /// </summary>
        /// <param name="userId">Identificador del Usuario</param>
        /// <param name="projectId">Identificador del Proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> ListAllGroupbySpecialist(int userId, int? projectId = null)
        {
            return this.moduleGroup.ListbyUser(userId, false, Entities.RenlazaType.Group, projectId);
        }

        /// <summary>
        /// Lista de todos los grupos de clase de cliente que pertenece a la especialista
        /// </summary>
        /// <param name="userId">Identificador del Usuario</param>
        /// <param name="projectId">Identificador del Proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> ListAllGroupbyClient(int userId, int? projectId = null)
        {
            return this.moduleGroup.ListbyUser(userId, false, Entities.RenlazaType.ClientGroup, projectId);
        }

        /// <summary>
        /// Lista de todos los grupos que pertenece a la vista
        /// </summary>
        /// <param name="viewId">Identificador de la Vista</param>
        /// <param name="projectId">Identificador del Proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> ListAllGroupbyView(int viewId, int? projectId = null)
        {
            return this.moduleGroup.ListbyView(viewId, false, Entities.RenlazaType.Group, projectId);
        }

        /// <summary>
        /// Lista de todos los grupos en una busqueda
        /// </summary>
        /// <param name="filter">Filtro de la busqueda</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> ListSearch(string filter)
        {
            return this.moduleGroup.ListSearch(filter, true);
        }

        /// <summary>
        /// Retorna una lista de objetos Grupo resultado de aplicar el filtro de búsqueda.
        /// </summary>
        /// <param name="filter">Criterio de búsqueda</param>
        /// <param name="projectId">Identificador del proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.List")]
        public List<GroupInfo> SearchGroupbyProject(string filter, int projectId)
        {
            return this.moduleGroup.SearchbyProject(filter, projectId, true, Entities.RenlazaType.Group);
        }

        /// <summary>
        /// Retorna una lista de objetos Grupo resultado de aplicar el filtro de búsqueda.
        /// </summary>
        /// <param name="filter">Criterio de búsqueda</param>
        /// <param name="projectId">Identificador del proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> SearchAllGroupbyProject(string filter, int projectId)
        {
            return this.moduleGroup.SearchbyProject(filter, projectId, false, Entities.RenlazaType.Group);
        }

        /// <summary>
        /// Retorna una lista de objetos clase de  cliente resultado de aplicar el filtro de búsqueda.
        /// </summary>
        /// <param name="filter">Criterio de búsqueda</param>
        /// <param name="projectId">Identificador del proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> SearchAllClientGroupbyProject(string filter, int projectId)
        {
            return this.moduleGroup.SearchbyProject(filter, projectId, false, Entities.RenlazaType.ClientGroup);
        }

        /// <summary>
        /// Lista los grupos segun codigo de la encuesta relacionada con el usuario
        /// </summary>
        /// <param name="voteId">Identificador de la encuesta</param>
        /// <param name="projectId">Identificador del Proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> ListAllGroupbyVote(int voteId, int? projectId = null)
        {
            return this.moduleGroup.ListbyVote(voteId, false, Entities.RenlazaType.Group, projectId);
        }

        /// <summary>
        /// grupos que no estan relacionados con el servicio
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="profileIds">Listado de perfiles del usuario</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> SearchGroupnoService(string filter, int projectId, int serviceId, int[] profileIds = null)
        {
            return this.moduleGroup.SearchnoService(filter, projectId, serviceId, Entities.RenlazaType.Group, false, profileIds);
        }

        /// <summary>
        /// Busca grupos que no se encuentran relacionados con un especialista 
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="userId">identificador del usuario</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> SearchGroupnoSpecialist(string filter, int projectId, int userId)
        {
            return this.moduleGroup.SearchnoUser(filter, projectId, userId, Entities.RenlazaType.Group, true);
        }

        /// <summary>
        /// Busca grupos que no se encuentran relacionados con un especialista 
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="userId">identificador del usuario</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> SearchAllGroupnoSpecialist(string filter, int projectId, int userId)
        {
            return this.moduleGroup.SearchnoUser(filter, projectId, userId, Entities.RenlazaType.Group, false);
        }

        /// <summary>
        /// Busca clase de cliente  que no se encuentran relacionados con un especialista 
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="userId">identificador del usuario</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> SearchGroupnoClient(string filter, int projectId, int userId)
        {
            return this.moduleGroup.SearchnoUser(filter, projectId, userId, Entities.RenlazaType.ClientGroup, false);
        }

        /// <summary>
        /// Lista de grupos que no estan relacionados con el proyecto.
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="projectId">Identificador del Proyecto</param>
        /// <param name="type">Tipo de grupo</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<GroupInfo> SearchnoProject(string filter, int projectId, Entities.RenlazaType type)
        {
            return this.moduleGroup.SearchnoProject(filter, projectId, type);
        }

        /// <summary>
        /// Busca grupos que no se encuentran relacionados con un perfil
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="profileId">Id del perfil</param>
        public List<GroupInfo> SearchnoProfile(string filter, int projectId, int profileId)
        {
            return this.moduleGroup.SearchnoProfile(filter, projectId, profileId, Entities.RenlazaType.Group);
        }

        /// <summary>
        /// Busca grupos que no se encuentran relacionados con una vista
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="viewId">Id de la vista</param>
        public List<GroupInfo> SearchnoView(string filter, int projectId, int viewId)
        {
            return this.moduleGroup.SearchnoView(filter, projectId, viewId, Entities.RenlazaType.Group, false);
        }

        #endregion

        #region Crear, Actualizar, Eliminar

        /// <summary>
        /// Metodo que guarda un nuevo Grupo y asocia el Administrador
        /// </summary>
        /// <param name="item">Grupo que se insertará</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.Add")]
        public void Add(GroupInfo item)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    // The group is inserted first, and item.Id is read only after that insert. The
                    // user link therefore uses whatever id the insert leaves on item. Swapping the
                    // two calls would link the user with the id item had before saving.
                    this.moduleGroup.Add(item);
                    this.moduleUserGroup.Add(item.Id, item.UserId);

                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    // Rollback undoes both writes together. The bare throw rethrows the original
                    // exception with its stack trace for the exception policy.
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Metodo que guarda un nuevo Grupo y asocia el Administrador
        /// </summary>
        /// <param name="item">Grupo que se insertará</param>
        /// <param name="projectId">Proyecto relacionado al grupo</param>
        /// <param name="type">Tipo de grupo en el proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.Add")]
        public void Add(GroupInfo item, int projectId, Entities.RenlazaType type)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    // The order is group, then project link, then administrator link, all in one
                    // transaction. A failure at any step rolls back all three. Both links read
                    // item.Id, so the group insert must stay first.
                    this.moduleGroup.Add(item);
                    this.moduleProjectGroup.Add(item.Id, projectId, type);
                    this.moduleUserGroup.Add(item.Id, item.UserId);

                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Metodo que modifica un nuevo Grupo
        /// </summary>
        /// <param name="item">Grupo que se modificará</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.Update")]
        public void Update(GroupInfo item)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleGroup.Update(item);

                    // The user link is added only when it is missing, so repeated updates do not
                    // duplicate it. Links to other users, including a previous UserId, are left in
                    // place.
                    if (this.moduleUserGroup.GetObject(item.Id, item.UserId) == null)
                    {
                        this.moduleUserGroup.Add(item.Id, item.UserId);
                    }
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Metodo que elimina un grupo dado su Id.
        /// </summary>
        /// <param name="groupId">Identificador del grupo que se eliminará</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.Delete")]
        public void Delete(int groupId)
        {
            // This overload runs outside a transaction and touches no project link. The overload
            // below removes the project link first.
            this.moduleGroup.Delete(groupId);
        }

        /// <summary>
        /// Metodo que elimina un grupo dado su Id.
        /// </summary>
        /// <param name="groupId">Identificador del grupo que se eliminará</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de grupo</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.Delete")]
        public void Delete(int groupId, int projectId, Entities.RenlazaType type)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    // The project link is removed before the group itself, inside one transaction.
                    // If deleting the group fails, the link removal is rolled back too.
                    this.moduleProjectGroup.Delete(groupId, projectId, type);
                    this.moduleGroup.Delete(groupId);

                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        #endregion

        /// <summary>
        /// Metodo que consulta un objeto de Grupo dado su Id.
        /// </summary>
        /// <param name="id">Identificador del grupo</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.GetObject")]
        public GroupInfo GetObject(int id)
        {
            return this.moduleGroup.GetObject(id);
        }

        /// <summary>
        /// Agrega un usuario al grupo
        /// </summary>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="userId">Identificador del usuari</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void AddUser(int groupId, int userId)
        {
            // Members go through UserGroupDAO, the same link that Add and Update write.
            // Supervisors go through GroupUserDAO in AddSupervisor, so the two associations are
            // stored separately.
            this.moduleUserGroup.Add(groupId, userId);
        }

        /// <summary>
        /// Agrega un usuario al grupo
        /// </summary>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="userId">Identificador del usuari</param>
        public void AddSupervisor(int groupId, int userId)
        {
            // The supervisor link lives in GroupUserDAO, separate from the member link.
            // DeleteSupervisor removes it through the same DAO.
            this.moduleGroupUser.Add(groupId, userId);
        }

        /// <summary>
        /// Agrega un proyecto al grupo
        /// </summary>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de grupo en el proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.AddProject")]
        public void AddProject(int groupId, int projectId, Entities.RenlazaType type)
        {
            this.moduleProjectGroup.Add(groupId, projectId, type);
        }

        /// <summary>
        /// Agrega un view al grupo
        /// </summary>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="viewId">Identificador del view</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void AddView(int groupId, int viewId)
        {
            this.moduleGroupView.Add(groupId, viewId);
        }

        /// <summary>
        /// Elimina el usuario del grupo
        /// </summary>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="userId">Identificador del usuario</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void DeleteUser(int groupId, int userId)
        {
            this.moduleUserGroup.Delete(groupId, userId);
        }

        /// <summary>
        /// Elimina un usuario del grupo
        /// </summary>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="userId">Identificador del usuario</param>
        public void DeleteSupervisor(int groupId, int userId)
        {
            this.moduleGroupUser.Delete(groupId, userId);
        }

        /// <summary>
        /// Elimina un proyecto del grupo
        /// </summary>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de grupo</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.DeleteProject")]
        public void DeleteProject(int groupId, int projectId, Entities.RenlazaType type)
        {
            this.moduleProjectGroup.Delete(groupId, projectId, type);
        }

        /// <summary>
        /// Elimina un view del grupo
        /// </summary>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="viewId">Identificador del view</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void DeleteView(int groupId, int viewId)
        {
            this.moduleGroupView.Delete(groupId, viewId);
        }

        /// <summary>
        /// Lista de unidades por proyecto
        /// </summary>
        /// <param name="projectId">Identificador del Proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.ListArea")]
        public List<GroupInfo> ListAreabyProject(int projectId)
        {
            // Units are areas stored through the group DAO and are selected by RenlazaType.Area.
            // The ListAll and SearchAll variants pass false instead of true.
            return this.moduleGroup.ListbyProject(projectId, true, Entities.RenlazaType.Area);
        }

        /// <summary>
        /// Lista de unidades por proyecto activas e inactivas
        /// </summary>
        /// <param name="projectId">Identificador del Proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.ListArea")]
        public List<GroupInfo> ListAllAreabyProject(int projectId)
        {
            return this.moduleGroup.ListbyProject(projectId, false, Entities.RenlazaType.Area);
        }

        /// <summary>
        /// Retorna una lista de objetos Unidad resultado de aplicar el filtro de búsqueda.
        /// </summary>
        /// <param name="filter">Criterio de búsqueda</param>
        /// <param name="projectId">Identificador del proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.ListArea")]
        public List<GroupInfo> SearchAreabyProject(string filter, int projectId)
        {
            return this.moduleGroup.SearchbyProject(filter, projectId, true, Entities.RenlazaType.Area);
        }

        /// <summary>
        /// Retorna una lista de objetos Unidad activa e inactiva resultado de aplicar el filtro de búsqueda.
        /// </summary>
        /// <param name="filter">Criterio de búsqueda</param>
        /// <param name="projectId">Identificador del proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Groups.ListArea")]
        public List<GroupInfo> SearchAllAreabyProject(string filter, int projectId)
        {
            return this.moduleGroup.SearchbyProject(filter, projectId, false, Entities.RenlazaType.Area);
        }

        /// <summary>
        /// Actualiza el perfil laboral asociado al grupo
        /// </summary>
        /// <param name="groupId">Id del grupo</param>
        /// <param name="projectId">Id del proyecto relacionado con el grupo</param>
        /// <param name="profileId">Perfil asociado al grupo</param>
        /// <param name="calendarId">Id del calendario</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void UpdateProfile(int groupId, int projectId, int? profileId, int? calendarId)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    ProjectGroupInfo obj = null;
                    // Only the Group-typed project link is looked up, so Area or ClientGroup links
                    // with the same ids are not touched. When no link exists nothing changes, and
                    // the transaction still commits without error.
                    obj = this.moduleProjectGroup.GetObject(groupId, projectId, Entities.RenlazaType.Group);
                    if (obj != null)
                    {
                        // Null arguments clear the stored calendar and profile rather than keeping
                        // the old values.
                        obj.CalendarId = calendarId;
                        obj.ProfileId = profileId;
                        this.moduleProjectGroup.Update(obj);
                    }
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Actualiza el perfil laboral asociado al grupo
        /// </summary>
        /// <param name="groupId">Id del grupo</param>
        /// <param name="projectId">Id del proyecto relacionado con el grupo</param>
        /// <param name="profileId">Perfil asociado al grupo</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void UpdateProfile(int groupId, int projectId, int? profileId)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    ProjectGroupInfo obj = null;
                    obj = this.moduleProjectGroup.GetObject(groupId, projectId, Entities.RenlazaType.Group);
                    if (obj != null)
                    {
                        // This overload sets only the profile and leaves CalendarId as stored.
                        obj.ProfileId = profileId;
                        this.moduleProjectGroup.Update(obj);
                    }
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Consulta el perfil laboral y el calendario asociados al grupo
        /// </summary>
        /// <param name="groupId">Id del grupo</param>
        /// <param name="projectId">Id del proyecto relacionado con el grupo</param>        
        /// <param name="profileId">Perfil asociado al grupo</param>
        /// <param name="calendarId">Id del calendario</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void GetProfile(int groupId, int projectId, out int? profileId, out int? calendarId)
        {
            // Both outs stay null when the group has no Group-typed link to the project. That case
            // looks the same as a link whose values are null.
            profileId = null;
            calendarId = null;

            ProjectGroupInfo obj = null;
            obj = this.moduleProjectGroup.GetObject(groupId, projectId, Entities.RenlazaType.Group);
            if (obj != null)
            {
                profileId = obj.ProfileId;
                calendarId = obj.CalendarId;
            }
        }

        /// <summary>
        /// consulta el calendario asignado a la agenda actual del grupo
        /// </summary>
        /// <param name="groupId">Id del grupo</param>
        /// <param name="projectId">Id del proyecto relacionado con el grupo</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public int? GetCurrentCalendar(int groupId, int projectId)
        {
            int? calendarId = null;


            ShiftInfo shiftsActive = null;
            // An active shift's calendar takes precedence. The project link's calendar is read
            // only when GetActivebyGroup returns null.
            shiftsActive = this.moduleShifts.GetActivebyGroup(groupId);
            if (shiftsActive != null)
            {
                calendarId = shiftsActive.CalendarId;
            }
            else
            {
                ProjectGroupInfo obj = null;

                // The fallback reads the Group-typed project link. The result stays null when no
                // such link exists.
                obj = this.moduleProjectGroup.GetObject(groupId, projectId, Entities.RenlazaType.Group);
                if (obj != null)
                {
                    calendarId = obj.CalendarId;
                }
            }

            return calendarId;
        }
        #endregion Métodos Tipificados
    }
}
