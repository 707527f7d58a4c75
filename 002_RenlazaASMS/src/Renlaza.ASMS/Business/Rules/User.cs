using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Data;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Servicios de Lógica del Negocio para el Usuario
    /// </summary>
    public class User : IUser, ISearchable
    {
        #region Atributos 

        /// <summary>
        /// Rol de cliente
        /// </summary>
        private const int ClientRoleId = 33016;

        /// <summary>
        /// Rol de especialista
        /// </summary>
        private const int SpecialistRoleId = 33251;

        private readonly BaseContext context;

        /// <summary>
        /// Every dependency is resolved on first property access, so constructing User does not
        /// construct any of these services.
        /// </summary>
        private readonly Lazy<UserDAO> lazyModuleUser;
        private readonly Lazy<UserAuthenticationDAO> lazyModuleUserAuthentication;
        private readonly Lazy<ProjectUserDAO> lazyModuleProjectUser;
        private readonly Lazy<IFields> lazyModuleFields;
        private readonly Lazy<IRoles> lazyModuleRoles;
        private readonly Lazy<ICalendar> lazyModuleCalendar;
        private readonly Lazy<IGroup> lazyModuleGroup;

        // Encapsula el modulo de Shifts para evitar problemas de recursividad
        private readonly Lazy<IShifts> lazyModuleShifts;

        // Servicio de Comun
        private readonly Lazy<Common.Interfaces.IUser> lazyModuleCommon;
        /// <summary>
        /// Used only by the Delete overloads to remove the user's audit entries before the user
        /// row.
        /// </summary>
        private readonly Lazy<Common.Interfaces.IAudit> lazyModuleAudit;


        /// <summary>
        /// Servicio de Usuario
        /// </summary>
        private UserDAO moduleUser
        {
            get
            {
                return lazyModuleUser.Value;
            }
        }

        /// <summary>
        /// Servicio de UserAuthentication
        /// </summary>
        private UserAuthenticationDAO moduleUserAuthentication
        {
            get
            {
                return lazyModuleUserAuthentication.Value;
            }
        }

        /// <summary>
        /// Servicio de ProjectUser
        /// </summary>
        private ProjectUserDAO moduleProjectUser
        {
            get
            {
                return lazyModuleProjectUser.Value;
            }
        }

        /// <summary>
        /// Servicio de fields
        /// </summary>
        private IFields moduleFields
        {
            get
            {
                return lazyModuleFields.Value;
            }
        }

        /// <summary>
        /// Roles Service
        /// </summary>
        private IRoles moduleRoles
        {
            get
            {
                return lazyModuleRoles.Value;
            }
        }

        /// <summary>
        /// Servicio de Calendario
        /// </summary>
        private ICalendar moduleCalendar
        {
            get
            {
                return lazyModuleCalendar.Value;
            }
        }

        /// <summary>
        /// Servicio de Grupo
        /// </summary>
        private IGroup moduleGroup
        {
            get
            {
                return lazyModuleGroup.Value;
            }
        }

        /// <summary>
        /// Servicio de turnos de atención
        /// </summary>
        private IShifts moduleShifts
        {
            get
            {
                return lazyModuleShifts.Value;
            }
        }

        /// <summary>
        /// Servicio de Users del shared
        /// </summary>
        private Common.Interfaces.IUser moduleCommon
        {
            get
            {
                return lazyModuleCommon.Value;
            }
        }

        /// <summary>
        /// Servicio Audit del shared
        /// </summary>
        private Common.Interfaces.IAudit moduleAudit
        {
            get
            {
                return lazyModuleAudit.Value;
            }
        }
        #endregion

        #region Constructores
        /// <summary>
        /// Constructor por defecto del servicio
        /// </summary>
        /// <param name="_context">Conexion de Base de datos</param>
        public User(BaseContext _context, Lazy<UserDAO> _lazyModuleUser, Lazy<UserAuthenticationDAO> _lazyModuleUserAuthentication, Lazy<ProjectUserDAO> _lazyModuleProjectUser, Lazy<IFields> _lazyModuleFields, Lazy<IRoles> _lazyModuleRoles, Lazy<ICalendar> _lazyModuleCalendar, Lazy<IGroup> _lazyModuleGroup, Lazy<IShifts> _lazyModuleShifts, Lazy<Common.Interfaces.IUser> _lazyModuleCommon, Lazy<Common.Interfaces.IAudit> _lazyModuleAudit)
        {
            context = _context;
            lazyModuleUser = _lazyModuleUser;
            lazyModuleUserAuthentication = _lazyModuleUserAuthentication;
            lazyModuleProjectUser = _lazyModuleProjectUser;
            lazyModuleFields = _lazyModuleFields;
            lazyModuleRoles = _lazyModuleRoles;
            lazyModuleCalendar = _lazyModuleCalendar;
            lazyModuleGroup = _lazyModuleGroup;
            lazyModuleShifts = _lazyModuleShifts;
            lazyModuleCommon = _lazyModuleCommon;
            lazyModuleAudit = _lazyModuleAudit;
        }
        #endregion


        /// <summary>
        /// Lista todos los clientes del proyecto con la expresión de filtro
        /// </summary>
        /// <param name="lstItem">Condiciones de filtro</param>
        /// <returns>Lista de clientes</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListSearchClient(List<SearchCondition> lstItem, int projectId)
        {
            string filter = SearchCondition.GetFilterQueryList(lstItem);
            // The boolean is the DAO's onlyActive switch. Methods named "All" pass false and so
            // include inactive users.
            return this.moduleUser.ListSearch(filter, projectId, true, RenlazaType.Client);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchClientbyProject(string filter, int projectId)
        {
            return this.moduleUser.SearchbyProject(filter, projectId, true, RenlazaType.Client);
        }

        /// <summary>
        /// pageinfo is optional and passed through unchanged.
        /// </summary>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchClientbyProjects(string filter, int[] projectIds, PageInfo pageinfo = null)
        {
            return this.moduleUser.SearchbyProjects(filter, projectIds, true, RenlazaType.Client, pageinfo);
        }

        /// <summary>
        /// PrincipalPermission checks the current principal's roles and throws SecurityException
        /// when the role is missing. Only the methods carrying it are guarded.
        /// </summary>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.ListClient")]
        public List<UserInfo> SearchAllClientbyProject(string filter, int projectId)
        {
            return this.moduleUser.SearchbyProject(filter, projectId, false, RenlazaType.Client);
        }

        /// <summary>
        /// Obtiene el listado para buscar en el consultor
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="projectId">Proyecto Id</param>
        /// <param name="modelId">El tipo de conexión para la busqueda</param>
        /// <param name="type">Tipo de usuario (cliente o especialista)</param>
        /// <param name="searchType">El id de la query</param>
        /// <returns>ColecciÓn de nombres y propiedades</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<SearchValue> ListSearchValues(string filter, int projectId, int modelId, RenlazaType type, string searchType)
        {
            List<SearchValue> lstUserSearch = new List<SearchValue>();
            RenlazaType tmpRenlazaType = RenlazaType.Client;

            // searchType alone picks the user kind. Both spellings of author and responsible, plus
            // ModifierId, mean specialists; CustomerId and any unknown value fall back to clients.
            switch (searchType)
            {
                case "CustomerId":
                    tmpRenlazaType = RenlazaType.Client;
                    break;

                case "AuthorId":
                case "ResponsibleId":
                case "AutorId":
                case "ResponsableId":
                case "ModifierId":
                    tmpRenlazaType = RenlazaType.Specialist;
                    break;

                default:
                    break;
            }

            // Inactive users are included, so values for inactive authors or customers can still
            // be found.
            List<UserInfo> lstSpecialist = this.moduleUser.SearchbyProject(filter, projectId, false, tmpRenlazaType);

            foreach (UserInfo item in lstSpecialist)
            {
                SearchValue tmpSearchValue = new SearchValue();
                tmpSearchValue.Name = item.Name;
                tmpSearchValue.Id = item.Id.ToString();
                lstUserSearch.Add(tmpSearchValue);
            }

            return lstUserSearch;
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.ListClient")]
        public List<UserInfo> ListClientbyProject(int projectId)
        {
            return this.moduleUser.ListbyProject(projectId, true, RenlazaType.Client);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.ListClient")]
        public List<UserInfo> ListClientbyProjects(int[] projectIds, PageInfo pageinfo = null)
        {
            return this.moduleUser.ListbyProjects(projectIds, true, RenlazaType.Client, pageinfo);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.ListClient")]
        public List<UserInfo> ListAllClientbyProject(int projectId)
        {
            return this.moduleUser.ListbyProject(projectId, false, RenlazaType.Client);
        }

        /// <summary>
        /// Búsqueda de usuarios que no se encuentren en el proyecto
        /// </summary>
        /// <param name="filter">Patrón de búsqueda</param>
        /// <param name="projectId">Proyecto a exluir</param>
        /// <param name="type">Tipo de usuario a buscar</param>
        /// <returns>Lista de usuarios que no estan en el proyecto</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchnoProject(string filter, int projectId, RenlazaType type)
        {
            return this.moduleUser.SearchnoProject(filter, projectId, type);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchnoProfile(string filter, int projectId, int profileId)
        {
            // Profiles apply to specialists only, so the kind is fixed here.
            return this.moduleUser.SearchnoProfile(filter, projectId, profileId, RenlazaType.Specialist);
        }

        /// <summary>
        /// Lista todos los especialistas que cumplen con la expresión de filtro
        /// </summary>
        /// <param name="lstItem">Condiciones de filtro</param>
        /// <returns>Lista de especialistas</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListSearchSpecialist(List<SearchCondition> lstItem, int projectId)
        {
            string filter = SearchCondition.GetFilterQueryList(lstItem);
            return this.moduleUser.ListSearch(filter, projectId, true, RenlazaType.Specialist);
        }

        /// <summary>
        /// Lista todos los especialistas que cumplen con la expresión de filtro y con algunas columnas especificas
        /// </summary>
        /// <param name="lstItem">Condiciones de filtro</param>
        /// <returns>Lista de especialistas</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListSearchSpecialist(List<SearchCondition> lstItem, int projectId, ref int min, int max)
        {
            string filter = SearchCondition.GetFilterQueryList(lstItem);
            // min is passed by ref for the DAO to update. Unlike the other ListSearchSpecialist
            // overload, this one includes inactive users.
            return this.moduleUser.ListSearch(filter, ref min, max, false, RenlazaType.Specialist, projectId);
        }

        /// <summary>
        /// Lista todos los clientes que cumplen con la expresión de filtro y con algunas columnas especificas
        /// </summary>
        /// <param name="lstItem">Condiciones de filtro</param>
        /// <returns>Lista de clientes</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListSearchClient(List<SearchCondition> lstItem, int projectId, ref int min, int max)
        {
            string filter = SearchCondition.GetFilterQueryList(lstItem);
            // Includes inactive clients, unlike ListSearchClient without paging.
            return this.moduleUser.ListSearch(filter, ref min, max, false, RenlazaType.Client, projectId);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchSpecialistbyProject(string filter, int projectId)
        {
            return this.moduleUser.SearchbyProject(filter, projectId, true, RenlazaType.Specialist);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.ListSpecialist")]
        public List<UserInfo> SearchAllSpecialistbyProject(string filter, int projectId)
        {
            return this.moduleUser.SearchbyProject(filter, projectId, false, RenlazaType.Specialist);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.ListSpecialist")]
        public List<UserInfo> SearchAllSpecialist(string filter)
        {
            return this.moduleUser.Search(filter, false, RenlazaType.Specialist);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.ListSpecialist")]
        public List<UserInfo> SearchSpecialist(string filter)
        {
            return this.moduleUser.Search(filter, true, RenlazaType.Specialist);
        }

        /// <summary>
        /// Lista todos los especialistas activos del proyecto
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Lista de especialistas</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListSpecialistbyProject(int projectId)
        {
            return this.moduleUser.ListbyProject(projectId, true, RenlazaType.Specialist);
        }

        /// <summary>
        /// Lista todos los usuarios que cumplen con la expresión de filtro
        /// </summary>
        /// <param name="lstItem">Condiciones de filtro</param>
        /// <returns>Lista de usuarios</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListSearch(List<SearchCondition> lstItem)
        {
            string filter = SearchCondition.GetFilterQueryList(lstItem);
            return this.moduleUser.ListSearch(filter, true);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListSearch(string filter)
        {
            return this.moduleUser.Search(filter, true);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListSearchAll(string filter)
        {
            return this.moduleUser.Search(filter, false);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> Search(string filter, RenlazaType type)
        {
            return this.moduleUser.Search(filter, true, type);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchAll(string filter, RenlazaType type)
        {
            return this.moduleUser.Search(filter, false, type);
        }

        /// <summary>
        /// Lista todos los usuarios que cumplen con la expresión de filtro
        /// </summary>
        /// <param name="filter">Expresión de filtro</param>
        /// <returns>Lista de usuarios</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> Search(string filter)
        {
            return this.moduleUser.Search(filter, true);
        }

        /// <summary>
        /// Lista todos los usuarios que cumplen con la expresión de filtro incluyendo inactivos
        /// </summary>
        /// <param name="filter">Expresión de filtro</param>
        /// <returns>Lista de usuarios</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchAll(string filter)
        {
            return this.moduleUser.Search(filter, false);
        }

        /// <summary>
        /// Obtiene una Usuario
        /// </summary>
        /// <param name="id">Identificador único</param>
        /// <returns>Usuario</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public UserInfo GetObject(int id)
        {
            return this.moduleUser.GetCompleteObject(id);
        }

        /// <summary>
        /// Obtiene los Usuarios
        /// </summary>
        /// <param name="ids">Identificadores únicos</param>
        /// <returns>Usuarios</returns>
        public List<UserInfo> ListCompleteObjects(List<int> ids)
        {
            return this.moduleUser.ListCompleteObjects(ids);
        }

        /// <summary>
        /// Obtiene un objeto específico
        /// </summary>
        /// <param name="id">Identificador único</param>
        /// <param name="projectId">Proyecto</param>
        /// <param name="type">Tipo de Usuario</param>
        /// <returns>Usuario</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public UserInfo GetObject(int id, int projectId, RenlazaType type)
        {
            // Profile and calendar are filled only for specialists with a link to this project.
            // Clients come back as GetCompleteObject loaded them.
            UserInfo user = this.moduleUser.GetCompleteObject(id);
            if (user != null && type == RenlazaType.Specialist)
            {
                ProjectUserInfo projectUser = this.moduleProjectUser.GetObject(id, projectId, type);
                if (projectUser != null)
                {
                    user.ProfileId = projectUser.ProfileId;
                    user.CalendarId = projectUser.CalendarId;
                }
            }
            return user;
        }

        /// <summary>
        /// Obtiene un Usuario
        /// </summary>
        /// <param name="userName">Nombre del usuario</param>
        /// <returns>Usuario</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public UserInfo GetbyUserName(string userName)
        {
            return this.moduleUser.GetbyUserName(userName);
        }

        /// <summary>
        /// Crea un Usuario
        /// </summary>
        /// <param name="item">Modelo de Usuario</param>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.Add")]
        public void Add(UserInfo item)
        {
            using (var tran = this.context.Database.BeginTransaction())
            {
                try
                {
                    // These two are forced whatever the caller sent.
                    item.IsBuiltin = false;
                    item.ProviderId = 0;
                    this.moduleUser.Add(item);
                    // Needs item.Id, which only exists after moduleUser.Add.
                    this.moduleUserAuthentication.Add(item.Id);
                    var auth = this.moduleCommon.Get(item.Id);
                    // If the shared service returns no record, the password is not stored and no
                    // error is raised.
                    if (auth != null)
                    {
                        auth = this.moduleCommon.Update(auth, item.Password);
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Crea un Usuario
        /// </summary>
        /// <param name="item">Modelo de Usuario</param>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public void Add(UserInfo item, int projectId, RenlazaType type)
        {
            using (var tran = this.context.Database.BeginTransaction())
            {
                try
                {
                    item.IsBuiltin = false;
                    item.ProviderId = 0;
                    this.moduleUser.Add(item);
                    this.moduleUserAuthentication.Add(item.Id);
                    // Only a specialist's project link carries profile and calendar.
                    if (type == RenlazaType.Specialist)
                    {
                        this.moduleProjectUser.Add(item.Id, projectId, type, item.ProfileId, item.CalendarId);
                    }
                    else
                    {
                        this.moduleProjectUser.Add(item.Id, projectId, type);
                    }
                    this.moduleFields.AddbyItem(item.Id, type, projectId, null);
                    if (type == RenlazaType.Client)
                    {
                        // The role is granted only if the user lacks it, so joining a second
                        // project adds no duplicate. Types other than client or specialist get no
                        // role.
                        if (!this.moduleRoles.UserHasRol(ClientRoleId, item.Id))
                        {
                            this.moduleRoles.AddUser(ClientRoleId, item.Id);
                        }
                    }
                    else if (type == RenlazaType.Specialist)
                    {
                        if (!this.moduleRoles.UserHasRol(SpecialistRoleId, item.Id))
                        {
                            this.moduleRoles.AddUser(SpecialistRoleId, item.Id);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
                // The password is applied after Commit, outside the try, so the rollback does not
                // cover it.
                var auth = this.moduleCommon.Get(item.Id);
                if (auth != null)
                {
                    auth = this.moduleCommon.Update(auth, item.Password);
                }
            }
        }

        /// <summary>
        /// Modifica un Usuario
        /// </summary>
        /// <param name="item">Modelo de Usuario</param>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.Update")]
        public void Update(UserInfo item)
        {
            // No transaction here. A null or empty password leaves the stored password as it is.
            this.moduleUser.Update(item);
            if (!string.IsNullOrEmpty(item.Password))
            {
                var auth = this.moduleCommon.Get(item.Id);
                if (auth != null)
                {
                    auth = this.moduleCommon.Update(auth, item.Password);
                }
            }
        }
        /// <summary>
        /// Modifica un Usuario
        /// </summary>
        /// <param name="item">Modelo de Usuario</param>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.Update")]
        public void Update(UserInfo item, int projectId, RenlazaType type)
        {
            using (var tran = this.context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleUser.Update(item);
                    // Profile and calendar are synced only for specialists that already have a
                    // link to this project. A missing link is skipped.
                    if (type == RenlazaType.Specialist)
                    {
                        ProjectUserInfo proyectUser = this.moduleProjectUser.GetObject(item.Id, projectId, type);
                        if (proyectUser != null)
                        {
                            proyectUser.ProfileId = item.ProfileId;
                            proyectUser.CalendarId = item.CalendarId;
                            this.moduleProjectUser.Update(proyectUser);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
                // As in Add, this runs after the commit and only when a password was sent.
                if (!string.IsNullOrEmpty(item.Password))
                {
                    var auth = this.moduleCommon.Get(item.Id);
                    if (auth != null)
                    {
                        auth = this.moduleCommon.Update(auth, item.Password);
                    }
                }
            }
        }

        /// <summary>
        /// Lista todos los especialistas del proyecto
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Lista de especialistas</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.ListSpecialist")]
        public List<UserInfo> ListAllSpecialistbyProject(int projectId)
        {
            return this.moduleUser.ListbyProject(projectId, false, RenlazaType.Specialist);
        }

        /// <summary>
        /// Lista los usuarios por Plantilla
        /// </summary>
        /// <param name="projectId">ID del proyecto</param>
        /// <param name="profileId">ID del perfil</param>
        /// <returns>Lista de especialistas</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListbyProfile(int projectId, int profileId)
        {
            return this.moduleUser.ListbyProfile(projectId, profileId, RenlazaType.Specialist);
        }

        /// <summary>
        /// Lista todos los especialistas
        /// </summary>
        /// <returns>Lista de especialistas</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.ListSpecialist")]
        public List<UserInfo> ListAllSpecialist()
        {
            return this.moduleUser.List(false, RenlazaType.Specialist);
        }

        /// <summary>
        /// Lista los usuarios de determinado tipo
        /// </summary>
        /// <param name="type">Tipo de usuaeio</param>
        /// <returns>Lista de usuarios</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListAll(RenlazaType type)
        {
            return this.moduleUser.List(false, type);
        }

        /// <summary>
        /// Crea un ProjectUser
        /// </summary>
        /// <param name="userId">Usuario</param>
        /// <param name="projectId">Proyecto</param>
        /// <param name="type">Tipo de usuario</param>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.AddProject")]
        public void AddProject(int userId, int projectId, RenlazaType type)
        {
            using (var tran = this.context.Database.BeginTransaction())
            {
                try
                {
                    // Mirrors the project part of Add. Roles are granted only when missing.
                    this.moduleProjectUser.Add(userId, projectId, type);
                    this.moduleFields.AddbyItem(userId, type, projectId, null);
                    if (type == RenlazaType.Client)
                    {
                        if (!this.moduleRoles.UserHasRol(ClientRoleId, userId))
                        {
                            this.moduleRoles.AddUser(ClientRoleId, userId);
                        }
                    }
                    else if (type == RenlazaType.Specialist)
                    {
                        if (!this.moduleRoles.UserHasRol(SpecialistRoleId, userId))
                        {
                            this.moduleRoles.AddUser(SpecialistRoleId, userId);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Change specialist's profile
        /// </summary>
        /// <param name="userId">user id</param>
        /// <param name="projectId">project id</param>
        /// <param name="profileId">profile id</param>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public void UpdateProfile(int userId, int projectId, int? profileId)
        {
            using (var tran = this.context.Database.BeginTransaction())
            {
                try
                {
                    // A null profileId clears the profile. With no link nothing changes, and the
                    // empty transaction still commits.
                    ProjectUserInfo proyectUser = this.moduleProjectUser.GetObject(userId, projectId, RenlazaType.Specialist);
                    if (proyectUser != null)
                    {
                        proyectUser.ProfileId = profileId;
                        this.moduleProjectUser.Update(proyectUser);
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the profile of the user in the project
        /// </summary>
        /// <param name="userId">user id</param>
        /// <param name="projectId">project id</param>
        /// <param name="profileId">profile id</param>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public void GetProfile(int userId, int projectId, out int? profileId, out int? calendarId)
        {
            // Both outs are set before the try, so they are assigned on every path. Any failure is
            // swallowed and leaves both null, the same result as having no link.
            profileId = null;
            calendarId = null;
            try
            {
                // Gets the user, project, profile configuration
                ProjectUserInfo projectUser = this.moduleProjectUser.GetObject(userId, projectId, RenlazaType.Specialist);
                if (projectUser != null)
                {
                    profileId = projectUser.ProfileId;
                    calendarId = projectUser.CalendarId;
                }
            }
            catch (Exception)
            {
                // Ignora cualquier error que pueda suceder
            }
        }

        /// <summary>
        /// Elimina un Usuario del proyecto
        /// </summary>
        /// <param name="userId">Identificador único del Usuario</param>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.DeleteProject")]
        public void DeleteProject(int userId, int projectId, RenlazaType type)
        {
            using (var tran = this.context.Database.BeginTransaction())
            {
                try
                {
                    // The link is deleted before UserInAnyProject, so this project is not counted.
                    // The role is removed only when no link of the same type remains.
                    this.moduleProjectUser.Delete(userId, projectId, type);
                    // Only user and type are passed here, with no project id.
                    this.moduleFields.DeletebyItem(userId, type);
                    if (type == RenlazaType.Client)
                    {
                        if (!this.moduleProjectUser.UserInAnyProject(userId, type))
                        {
                            this.moduleRoles.DeleteUser(ClientRoleId, userId);
                        }
                    }
                    else if (type == RenlazaType.Specialist)
                    {
                        if (!this.moduleProjectUser.UserInAnyProject(userId, type))
                        {
                            this.moduleRoles.DeleteUser(SpecialistRoleId, userId);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Elimina un Usuario
        /// </summary>
        /// <param name="userId">Identificador único del Usuario</param>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.Delete")]
        public void Delete(int userId)
        {
            using (var tran = this.context.Database.BeginTransaction())
            {
                try
                {
                    Common.Entities.AuditSearch auditSearch = new Common.Entities.AuditSearch();
                    auditSearch.UserId = userId;

                    // Audit entries are removed before the user rows, one Delete per entry.
                    List<Common.Entities.AuditInfo> lstAudit = this.moduleAudit.Search(auditSearch).Data;

                    foreach (var item in lstAudit)
                    {
                        //Se elimina cada item individualmente puesto que al eliminar todos los items juntos se presentaba error de performance
                        this.moduleAudit.Delete(item.Id);
                    }

                    // Elimina el usuario
                    this.moduleUserAuthentication.Delete(userId);
                    // The user row goes last, after the authentication and audit rows tied to its
                    // id.
                    this.moduleUser.Delete(userId);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Elimina un Usuario
        /// </summary>
        /// <param name="userId">Identificador único del Usuario</param>
        /// <param name="projectId">Identificador único del Proyecto</param>
        /// <param name="type">Tipo de Usuario</param>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "User.Delete")]
        public void Delete(int userId, int projectId, RenlazaType type)
        {
            // Also removes the project link and field values before the user row. Role membership
            // is not touched here, unlike DeleteProject.
            using (var tran = this.context.Database.BeginTransaction())
            {
                try
                {
                    Common.Entities.AuditSearch auditSearch = new Common.Entities.AuditSearch();
                    auditSearch.UserId = userId;
                    auditSearch.PageSize = 0;
                    // Entries are fetched ordered by StartDate ascending.
                    auditSearch.ColumnOrder = "StartDate";
                    auditSearch.SortDirection = SortDirectionCode.Ascending;

                    List<Common.Entities.AuditInfo> lstAudit = this.moduleAudit.Search(auditSearch).Data;

                    foreach (var item in lstAudit)
                    {
                        //Se elimina cada item individualmente puesto que al eliminar todos los items juntos se presentaba error de performance
                        this.moduleAudit.Delete(item.Id);
                    }

                    // Elimina el vinculo de proyecto
                    this.moduleUserAuthentication.Delete(userId);
                    this.moduleProjectUser.Delete(userId, projectId, type);
                    this.moduleFields.DeletebyItem(userId, type);
                    this.moduleUser.Delete(userId);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Lista los clientes activos de la empresa
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Lista de clientes</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListClientbyCompany(int vendorId, int? projectId = null)
        {
            return this.moduleUser.ListbyCompany(vendorId, true, RenlazaType.Client, projectId);
        }


        /// <summary>
        /// Lista todos los clientes de la empresa
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Lista de clientes</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListAllClientbyCompany(int vendorId, int? projectId = null)
        {
            return this.moduleUser.ListbyCompany(vendorId, false, RenlazaType.Client, projectId);
        }

        /// <summary>
        /// Lista todos los clientes de la empresa o de la dependencia
        /// </summary>
        /// <param name="ciId">Id de la empresa o dependencia</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Lista de clientes</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListAllClientbyCI(int ciId, int? projectId = null, bool closed = false)
        {
            List<UserInfo> listClientCompany = new List<UserInfo>();
            // closed chooses between the closed-CI list and the normal one. Both include inactive
            // clients.
            if (closed)
            {
                listClientCompany = this.moduleUser.ListbyClosedCI(ciId, false, RenlazaType.Client, projectId);
            }
            else
            {
                listClientCompany = this.moduleUser.ListbyCI(ciId, false, RenlazaType.Client, projectId);
            }
            return listClientCompany;
        }

        /// <summary>
        /// Search the specialist no group
        /// </summary>
        /// <param name="filter">search pattern</param>
        /// <param name="groupId">group id</param>
        /// <param name="projectId">project id</param>
        /// <returns>specialaist list</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchSpecialistnoGroup(string filter, int groupId, int projectId)
        {
            return this.moduleUser.SearchnoGroup(filter, groupId, projectId, RenlazaType.Specialist);
        }

        /// <summary>
        /// Search the supervisors no group
        /// </summary>
        /// <param name="filter">Filter pattern</param>
        /// <param name="groupId">group id</param>
        /// <param name="projectId">project id</param>
        /// <returns>specialaist list</returns>
        public List<UserInfo> SearchSupervisornoGroup(string filter, int groupId, int projectId)
        {
            return this.moduleUser.SearchnoSupervisorGroup(filter, groupId, projectId, RenlazaType.Specialist);
        }

        /// <summary>
        /// Includes inactive specialists and excludes those whose id is in ids.
        /// </summary>
        public List<UserInfo> SearchAllSpecialistnoIds(string filter, int[] ids, int? projectId = null)
        {
            return this.moduleUser.SearchnoIds(filter, ids, false, RenlazaType.Specialist, projectId);
        }

        /// <summary>
        /// Search the users not in the ids
        /// </summary>
        /// <param name="filter">Filter pattern</param>
        /// <param name="ids">excluded ids</param>
        /// <param name="projectId">project id</param>
        /// <returns>user list</returns>
        public List<UserInfo> SearchnoIds(string filter, int[] ids, bool onlyActive, RenlazaType? type = null, int? projectId = null)
        {
            return this.moduleUser.SearchnoIds(filter, ids, onlyActive, type, projectId);
        }

        /// <summary>
        /// Search the Client no group
        /// </summary>
        /// <param name="filter">Filter pattern</param>
        /// <param name="groupId">group id</param>
        /// <param name="projectId">project id</param>
        /// <returns>clients list</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchClientnoGroup(string filter, int groupId, int projectId)
        {
            return this.moduleUser.SearchnoGroup(filter, groupId, projectId, RenlazaType.Client);
        }

        /// <summary>
        /// Search the clients by groups
        /// </summary>
        /// <param name="filter">search pattern</param>
        /// <param name="groupId">group id</param>
        /// <param name="projectId">project id</param>
        /// <returns>clients list</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchClientbyGroup(string filter, int groupId, int projectId)
        {
            return this.moduleUser.SearchbyGroup(filter, groupId, true, projectId, RenlazaType.Client);
        }

        /// <summary>
        /// Search the no company
        /// </summary>
        /// <param name="filter">Filter pattern</param>
        /// <param name="vendorId">company id</param>
        /// <param name="projectId">project id</param>
        /// <returns>clients list</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchClientnoCompany(string filter, int vendorId, int projectId)
        {
            return this.moduleUser.SearchnoCompany(filter, vendorId, projectId, RenlazaType.Client);
        }

        /// <summary>
        /// Search the clients no CI (companies or departments)
        /// </summary>
        /// <param name="filter">Filter pattern</param>
        /// <param name="ciId">CI id</param>
        /// <param name="projectId">project id</param>
        /// <returns>clients list</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchClientnoCI(string filter, int ciId, int projectId)
        {
            return this.moduleUser.SearchnoCI(filter, ciId, projectId, RenlazaType.Client);
        }

        /// <summary>
        /// Search the clients by company
        /// </summary>
        /// <param name="filter">search pattern</param>
        /// <param name="vendorId">company id</param>
        /// <param name="projectId">project id</param>
        /// <returns>clients list</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> SearchClientbyCompany(string filter, int vendorId, int projectId)
        {
            return this.moduleUser.SearchbyCompany(filter, vendorId, true, RenlazaType.Client, projectId);
        }

        /// <summary>
        /// Search the Specialist by Group
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <param name="projectId">project id</param>
        /// <returns>specialaist list</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListSpecialistbyGroup(int groupId, int? projectId = null)
        {
            return this.moduleUser.ListbyGroup(groupId, true, RenlazaType.Specialist, projectId, null);
        }

        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListAvailableSpecialistbyGroup(int groupId, int? projectId = null)
        {
            List<UserInfo> user = new List<UserInfo>();

            DateTime dateTime = DateTime.Now;
            // Calendars active at this moment. Their ids become the filter passed to the DAO.
            List<CalendarInfo> calendarRange = this.moduleCalendar.ListActive(dateTime);

            if (projectId.HasValue)
            {
                int? calendarId = this.moduleGroup.GetCurrentCalendar(groupId, projectId.Value);
                // When the group's current calendar for the project is active, a null id is added
                // to the filter as well. With active calendars {3,5}: group calendar 5 gives
                // {3,5,null}, group calendar 7 gives {3,5}. Without projectId no null is added.
                if (calendarId.HasValue && calendarRange.Exists(x => x.Id == calendarId))
                {
                    calendarRange.Add(new CalendarInfo
                    {
                        Id = null,
                        Name = string.Empty
                    });
                }
            }

            int?[] calendarIds = calendarRange.Select(x => x.Id).ToArray();
            user = this.moduleUser.ListbyGroup(groupId, true, RenlazaType.Specialist, projectId, calendarIds);

            // Si no hay listado de especialistas se retorna el propietario del grupo
            if (user.Count == 0)
            {
                // A missing group or missing owner leaves the list empty.
                GroupInfo group = this.moduleGroup.GetObject(groupId);
                if (group != null)
                {
                    UserInfo owner = this.moduleUser.GetObject(group.UserId);
                    if (owner != null)
                    {
                        user.Add(owner);
                    }
                }
            }

            return user;
        }

        /// <summary>
        /// Search the all specialist with ids
        /// </summary>
        /// <param name="ids">Ids de especialistas</param>
        /// <param name="projectId">project id</param>
        /// <returns>specialaist list</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListAllSpecialistbyIds(int[] ids, int? projectId = null)
        {
            return this.moduleUser.ListbyIds(ids, false, RenlazaType.Specialist, projectId);
        }

        public List<UserInfo> ListbyIds(int[] ids, bool onlyActive, RenlazaType? type = null, int? projectId = null)
        {
            return this.moduleUser.ListbyIds(ids, onlyActive, type, projectId);
        }
        /// <summary>
        /// Search the specialist all by group
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <param name="projectId">project id</param>
        /// <returns>specialaist list</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListAllSpecialistbyGroup(int groupId, int? projectId = null)
        {
            return this.moduleUser.ListbyGroup(groupId, false, RenlazaType.Specialist, projectId, null);
        }

        public List<UserInfo> ListAllSupervisorbyGroup(int groupId, int? projectId = null)
        {
            // Supervisors include inactive users here. ListSupervisorbyGroup returns active ones
            // only.
            return this.moduleUser.ListbySupervisorGroup(groupId, false, RenlazaType.Specialist, projectId, null);
        }

        public List<UserInfo> ListSupervisorbyGroup(int groupId, int? projectId = null)
        {
            return this.moduleUser.ListbySupervisorGroup(groupId, true, RenlazaType.Specialist, projectId, null);
        }
        /// <summary>
        /// Search the clients all by group
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <param name="projectId">project id</param>
        /// <returns>clients list</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListAllClientsbyGroup(int groupId, int? projectId = null)
        {
            return this.moduleUser.ListbyGroup(groupId, false, RenlazaType.Client, projectId, null);
        }

        /// <summary>
        /// Search the Clients all by group
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <param name="projectId">project id</param>
        /// <returns>Clients list</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListClientsbyGroup(int groupId, int? projectId = null)
        {
            return this.moduleUser.ListbyGroup(groupId, true, RenlazaType.Client, projectId, null);
        }

        /// <summary>
        /// Lista todos los usuarios que cumplen con la expresión de filtro
        /// </summary>
        /// <param name="lstItem">Condiciones de filtro</param>
        /// <param name="min">Limite inferior</param>
        /// <param name="max">limite superior</param>
        /// <returns>Lista de usuarios</returns>
        [ExceptionCallHandler(PolicyType.PresentationPolicy)]
        public List<UserInfo> ListSearch(List<SearchCondition> lstItem, ref int min, int max)
        {
            string filter = SearchCondition.GetFilterQueryList(lstItem);
            // Only specialists are searched, including inactive ones. min is passed by ref for the
            // DAO to update.
            return this.moduleUser.ListSearch(filter, ref min, max, false, RenlazaType.Specialist);
        }
    }
}
