/*
 * Applies business rules for routings, their configurations, manual case routings and routing
 * executions, handing storage to data-access objects and to user, catalog and shift modules. Each
 * dependency arrives as a Lazy and is resolved on first use through a private property. Adding,
 * updating and deleting a routing also keeps a linked shift record in step, inside one database
 * transaction begun on the shared context: commit on success, rollback and rethrow on any
 * exception. Config writes follow the same transaction pattern. Manual and execution records are
 * written without a transaction, and most reads pass straight through to a module.
 */
using System;
using System.Collections.Generic;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using System.Security.Permissions;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Data.Context;
using System.Data.Entity;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Implements IRouting. The add, update, delete and single-item read of a routing are guarded
    /// by PrincipalPermission demands, so a caller lacking the named role gets a SecurityException
    /// before the method body runs.
    /// </summary>
    public class Routing : IRouting
    {
        /// <summary>
        /// Transactions are begun on this context. Writes made by the modules join those
        /// transactions only if the modules work through this same context instance.
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// Each collaborator is wrapped in Lazy, so a method that touches only one module never
        /// builds the others.
        /// </summary>
        private readonly Lazy<RoutingDAO> lazyModuleRouting;
        private readonly Lazy<RoutingConfigDAO> lazyModuleConfig;
        private readonly Lazy<RoutingManualDAO> lazyModuleManual;
        private readonly Lazy<RoutingExecDAO> lazyModuleExec;
        private readonly Lazy<IUser> lazyModuleUser;
        private readonly Lazy<ICatalogs> lazyModuleCatalogs;
        private readonly Lazy<IShifts> lazyModuleShifts;

        /// <summary>
        /// Resolves the Lazy on first access. Later accesses return the same instance for the
        /// lifetime of this object.
        /// </summary>
        private RoutingDAO moduleRouting { get { return lazyModuleRouting.Value; } }
        private RoutingConfigDAO moduleConfig { get { return lazyModuleConfig.Value; } }
        private RoutingManualDAO moduleManual { get { return lazyModuleManual.Value; } }
        private RoutingExecDAO moduleExec { get { return lazyModuleExec.Value; } }
        private IUser moduleUser { get { return lazyModuleUser.Value; } }
        private ICatalogs moduleCatalogs { get { return lazyModuleCatalogs.Value; } }
        private IShifts moduleShifts { get { return lazyModuleShifts.Value; } }

        public Routing(
            BaseContext _context,
            Lazy<RoutingDAO> _lazyModuleRouting,
            Lazy<RoutingConfigDAO> _lazyModuleConfig,
            Lazy<RoutingManualDAO> _lazyModuleManual,
            Lazy<RoutingExecDAO> _lazyModuleExec,
            Lazy<IUser> _lazyModuleUser,
            Lazy<ICatalogs> _lazyModuleCatalogs,
            Lazy<IShifts> _lazyModuleShifts
        )
        {
            this.context = _context;
            this.lazyModuleRouting = _lazyModuleRouting;
            this.lazyModuleConfig = _lazyModuleConfig;
            this.lazyModuleManual = _lazyModuleManual;
            this.lazyModuleExec = _lazyModuleExec;
            this.lazyModuleUser = _lazyModuleUser;
            this.lazyModuleCatalogs = _lazyModuleCatalogs;
            this.lazyModuleShifts = _lazyModuleShifts;
        }

        /// <summary>
        /// Adiciona un enrutamiento
        /// </summary>
        /// <param name="item">Entidad enrutamiento</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Routings.Add")]
        public void AddRouting(RoutingInfo item)
        {
            // Validation, shift creation and the routing insert share this transaction, so a
            // failed insert undoes the shift as well.
            using (DbContextTransaction trans = context.Database.BeginTransaction())
            {
                try
                {
                    // The null check on UserId runs first and short-circuits, which keeps the int
                    // cast safe. The throw is inside the try, so the rollback below still runs. A
                    // user already inactive in the range is rejected, as are missing dates.
                    if (item.UserId == null || !item.InitialDate.HasValue || !item.FinalDate.HasValue || moduleRouting.IsUserInactive((int)item.UserId, item.InitialDate.Value, item.FinalDate.Value))
                        throw new Common.Exceptions.DataAccessException(Common.Exceptions.DataAccessException.CodeEnum.Over);
                    // Stamps creation with local server time and the current user before anything
                    // is written.
                    item.CreateDate = DateTime.Now;
                    item.CreateUser = Generic.GetCurrentUser();
                    // The shift mirrors the routing's user, date range and calendar. An exception
                    // while adding it is caught here, so the routing is still added, without
                    // taking a new shift id.
                    try
                    {
                        ShiftInfo shift = new ShiftInfo();
                        shift.UserId = item.UserId;
                        shift.StartDate = item.InitialDate;
                        shift.EndDate = item.FinalDate;
                        shift.CalendarId = item.CalendarId;
                        moduleShifts.Add(shift);
                        // Reads the shift id after Add, on the expectation that the shift module
                        // fills Id when it stores the shift.
                        item.ShiftId = shift.Id;
                    }
                    catch (Exception) { }
                    // The commit happens only after the routing row is added. Any failure in Add
                    // skips the commit and goes to the rollback.
                    moduleRouting.Add(item);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Agrega una configuración
        /// </summary>
        /// <param name="item">Entidad configuración</param>
        [ExceptionCallHandler]
        public void AddConfig(RoutingConfigInfo item)
        {
            using (DbContextTransaction trans = context.Database.BeginTransaction())
            {
                try
                {
                    moduleConfig.Add(item);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Agrega un enrutamiento manual a un caso
        /// </summary>
        /// <param name="item">Entidad enrutamiento a caso</param>
        [ExceptionCallHandler]
        public void AddManual(RoutingManualInfo item)
        {
            // Copies the display value of the matching ROUTING_CAUSE catalog entry into CauseName.
            // If no entry has that id, CauseName keeps whatever the caller supplied.
            Common.Entities.CatalogValuesInfo cause = moduleCatalogs
                .List("ROUTING_CAUSE")
                .Find(x => x.Id == item.CauseId);
            if (cause != null) item.CauseName = cause.Value;

            // Stored directly, with no transaction, unlike routings and configs.
            moduleManual.Add(item);
        }

        /// <summary>
        /// Agrega una ejecución de enrutamiento
        /// </summary>
        /// <param name="item">Entidad ejecución de enrutamiento</param>
        public void AddExec(RoutingExecInfo item) => moduleExec.Add(item);

        /// <summary>
        /// Actualiza un enrutamiento
        /// </summary>
        /// <param name="item">Entidad enrutamiento</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Routings.Update")]
        public void UpdateRouting(RoutingInfo item)
        {
            using (DbContextTransaction trans = context.Database.BeginTransaction())
            {
                try
                {
                    // Loads the stored routing only to learn whether it exists and which shift it
                    // links to. The values written come from item. If nothing is found, no update
                    // happens and no commit is made.
                    RoutingInfo info = moduleRouting.GetObject(item.Id);
                    if (info != null)
                    {
                        // Three cases. A linked shift that still exists is updated in place. A
                        // linked id whose shift is gone gets a new shift. No link at all also gets
                        // a new shift.
                        if (info.ShiftId != null)
                        {
                            ShiftInfo shift = moduleShifts.GetObject((int)info.ShiftId);
                            // The stored ShiftId points to a missing shift, so a fresh one is
                            // created and item is re-pointed to it.
                            if (shift == null)
                            {
                                shift = new ShiftInfo();
                                shift.UserId = item.UserId;
                                shift.StartDate = item.InitialDate;
                                shift.EndDate = item.FinalDate;
                                shift.CalendarId = item.CalendarId;
                                moduleShifts.Add(shift);
                                item.ShiftId = shift.Id;
                            }
                            else
                            {
                                // Overwrites the shift's user, dates and calendar with the
                                // incoming routing values, even when some of them are null.
                                shift.UserId = item.UserId;
                                shift.StartDate = item.InitialDate;
                                shift.EndDate = item.FinalDate;
                                shift.CalendarId = item.CalendarId;
                                moduleShifts.Update(shift);
                            }
                        }
                        else
                        {
                            // The stored routing has no shift yet, so one is created and linked
                            // through item.ShiftId.
                            ShiftInfo shift = new ShiftInfo();
                            shift.UserId = item.UserId;
                            shift.StartDate = item.InitialDate;
                            shift.EndDate = item.FinalDate;
                            shift.CalendarId = item.CalendarId;
                            moduleShifts.Add(shift);
                            item.ShiftId = shift.Id;
                        }
                        // The routing is written after the shift work so the update carries any
                        // new ShiftId. Its existing link is kept only if item already holds it.
                        moduleRouting.Update(item);
                        trans.Commit();
                    }
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Elimina un enrutamiento
        /// </summary>
        /// <param name="routingId">Id enrutamiento a eliminar</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Routings.Delete")]
        public void DeleteRouting(int routingId)
        {
            using (DbContextTransaction trans = context.Database.BeginTransaction())
            {
                try
                {
                    // An unknown id deletes nothing but still commits, so the call succeeds
                    // silently.
                    RoutingInfo routingInfo = moduleRouting.GetObject(routingId);
                    if (routingInfo != null)
                    {
                        // The routing and its linked shift are removed in the same transaction, so
                        // a failure deleting the shift also restores the routing.
                        moduleRouting.Delete(routingInfo);
                        if (routingInfo.ShiftId != null)
                            moduleShifts.Delete((int)routingInfo.ShiftId);
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Elimina una configuración
        /// </summary>
        /// <param name="routingConfigId">Id enrutamiento de configuración</param>
        [ExceptionCallHandler]
        public void DeleteConfig(int routingConfigId)
        {
            using (DbContextTransaction trans = context.Database.BeginTransaction())
            {
                try
                {
                    // The config module receives only the id, so this method does not check that
                    // the config exists.
                    moduleConfig.Delete(routingConfigId);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Lista todos los enrutamientos
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <returns>Listado de enrutamientos</returns>
        [ExceptionCallHandler]
        public List<RoutingInfo> ListAll(string filter) => moduleRouting.List(filter);

        /// <summary>
        /// Lista enrutamientos
        /// </summary>
        /// <param name="status">Estado de enrutamientos por listar(Solo Inactivos / Solo Activos / Todos)</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Listado de enrutamientos</returns>
        [ExceptionCallHandler]
        public List<RoutingInfo> List(RoutingStage status, int? projectId = null) { return moduleRouting.List(status, projectId); }

        /// <summary>
        /// Busca enrutamientos
        /// </summary>
        /// <param name="where">Where para la dal</param>
        /// <param name="status">Estado de enrutamientos por listar(Solo Inactivos / Solo Activos / Todos)</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Listado de enrutamientos</returns>
        [ExceptionCallHandler]
        public List<RoutingInfo> Search(String where, RoutingStage status, int projectId) { return moduleRouting.Search(where, status, projectId); }

        /// <summary>
        /// Lista las configuraciones de un enrutamiento
        /// </summary>
        /// <param name="routingId">Id de enrutamiento</param>
        /// <param name="type">Tipo de configuración</param>
        /// <returns>Listado de configuraciones de enrutamiento</returns>
        [ExceptionCallHandler]
        public List<RoutingConfigInfo> ListConfig(int routingId, RoutingType type)
        {
            List<RoutingConfigInfo> list = new List<RoutingConfigInfo>();
            List<RenlazaType> renlazaTypeList = new List<RenlazaType>();
            // Maps the routing type to the case types whose configs are wanted. For example, Cases
            // yields five types: Incidents, Change, Problem, ServiceCall and Release. Articles
            // yields only Article. Approvals sets the list to null.
            if (type == RoutingType.Cases)
            {
                renlazaTypeList.Add(RenlazaType.Incidents);
                renlazaTypeList.Add(RenlazaType.Change);
                renlazaTypeList.Add(RenlazaType.Problem);
                renlazaTypeList.Add(RenlazaType.ServiceCall);
                renlazaTypeList.Add(RenlazaType.Release);
            }
            else if (type == RoutingType.Approvals) renlazaTypeList = null;
            else if (type == RoutingType.Articles) renlazaTypeList.Add(RenlazaType.Article);
            // A null list is passed through as null, the Approvals case. Any other type value
            // leaves the list empty, so an empty array is sent to the config module.
            if (renlazaTypeList != null)
                list = moduleConfig.List(routingId, renlazaTypeList.ToArray());
            else
                list = moduleConfig.List(routingId, null);
            return list;
        }

        /// <summary>
        /// Obtiene un enrutamiento
        /// </summary>
        /// <param name="routingId">Id enrutamiento</param>
        /// <returns>Una entidad enrutamiento</returns>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Routings.GetObject")]
        public RoutingInfo GetObject(int routingId) => moduleRouting.GetObject(routingId);

        /// <summary>
        /// Verifica si un usuario está inactivo en una franja de fecha
        /// </summary>
        /// <param name="userId">Id usuario</param>
        /// <param name="initialDate">Fecha inicial</param>
        /// <param name="finalDate">Fecha final</param>
        /// <returns>True si el usuario está inactivo, false si el usuario está activo</returns>
        [ExceptionCallHandler]
        public bool IsUserInactive(int userId, DateTime initialDate, DateTime finalDate) => moduleRouting.IsUserInactive(userId, initialDate, finalDate);

        /// <summary>
        /// Verifica si es posible reasignar datos por falta de usuario reemplazo.
        /// </summary>
        /// <param name="userId">Id usuario</param>
        /// <param name="initialDate">Fecha inicial</param>
        /// <param name="finalDate">Fecha final</param>
        /// <returns>True si se puede reasignar, false si no existe usuario remplazo</returns>
        [ExceptionCallHandler]
        public bool IsPossibleToReassign(int userId, DateTime initialDate, DateTime finalDate) => moduleRouting.IsPossibleToReassign(userId, initialDate, finalDate) > 0 ? true : false;

        /// <summary>
        /// Lista los usuarios que no pertenecen a un enrutamiento y no están inactivos compartiendo el mismo proyecto y que tienen el mismo tipo de caso
        /// </summary>
        /// <param name="routingId">Id enrutamiento</param>
        /// <param name="filter">Filtro</param>
        /// <returns>Listado de usuarios</returns>
        [ExceptionCallHandler]
        public List<UserInfo> SearchSpecialistnoRouting(String filter, int routingId, int projectId)
        {
            var users = new List<UserInfo>();
            // The search depends on this routing's date range and user. A missing routing, or one
            // without both dates and a user, yields an empty list without searching.
            var routing = moduleRouting.GetObject(routingId);
            if (routing != null)
            {
                if (routing.InitialDate != null && routing.FinalDate != null && routing.UserId != null)
                {
                    // Collects users inactive anywhere in the routing's date range so they can be
                    // excluded as candidates.
                    List<Int32> inactiveUsers = moduleRouting.ListInactiveUsers((DateTime)routing.InitialDate, (DateTime)routing.FinalDate);
                    // The routed user is excluded as well. For example, inactive ids {4, 9} with
                    // routing user 7 send {4, 9, 7} to the specialist search, filtered by text and
                    // project.
                    inactiveUsers.Add((int)routing.UserId);
                    users = moduleUser.SearchAllSpecialistnoIds(filter, inactiveUsers.ToArray(), projectId);
                }
            }
            return users;
        }
    }
}
