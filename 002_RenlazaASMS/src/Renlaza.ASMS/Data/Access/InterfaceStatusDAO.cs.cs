/*
 * Stores and reads the per-interface, per-status, per-console-type rows holding Visible, Enable
 * and Mandatory flags, using the context supplied through the base class. Update merges into an
 * already tracked row when one exists, and List joins each row with its status to fill in colour
 * and name. The Add methods create one row per console type for every matching status or
 * interface, and the Delete methods remove every row for one interface or status. Each write
 * method ends with its own SaveChanges call, so each call is committed on its own.
 */
namespace Renlaza.ASMS.Data.Access
{
    using System.Collections.Generic;
    using System.Linq;
    using Entities;
    using Exceptions;
    using System.Linq.Expressions;
    using Context;

    /// <summary>
    /// Class that represents the data aacess layer for the entity InterfaceStatusInfo
    /// </summary>
    public class InterfaceStatusDAO : BaseDAO<InterfaceStatusInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceStatusDAO" /> class
        /// </summary>
        /// <param name="context">The Context Base</param>
        public InterfaceStatusDAO(BaseContext context)
            : base(context)
        {
        }

        /// <inheritdoc />
        [ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
        public override void Update(InterfaceStatusInfo record)
        {
            // Only entities already tracked by the context are searched, and no database query is
            // made, using the three values that identify a row.
            var itemChanged = context.InterfaceStatus.Local.Where(x => x.InterfaceId == record.InterfaceId && x.StatusId == record.StatusId && x.ConsoleType == record.ConsoleType).FirstOrDefault();
            if (itemChanged != null)
            {
                // A tracked copy with the same key already exists, so attaching record would raise
                // a conflict in Entity Framework; its scalar values are copied onto the tracked
                // entity instead.
                this.context.Entry(itemChanged).CurrentValues.SetValues(record);
            }
            else
            {
                // No tracked copy exists, so record is attached and every property is written on
                // save.
                this.context.Entry(record).State = System.Data.Entity.EntityState.Modified;
            }
            this.context.SaveChanges();
        }

        /// <summary>
        /// List Interfaces by model
        /// </summary>
        /// <param name="type">RenlazaType</param>
        /// <param name="modelId">model id</param>
        /// <returns>List of models</returns>
        public List<InterfaceStatusInfo> ListbyModel(RenlazaType type, int modelId)
        {
            // The rows are limited to interfaces of the given type and model through a subquery
            // that is sent with the query as a single statement; the results pass through the List
            // override below, so colour and name are filled in.
            return this.List(y => context.Interfaces.Where(x => x.Type == type && x.ModelId == modelId).OrderBy(x => x.Id).Select(x => x.Id).Contains(y.InterfaceId));
        }

        /// <summary>
        /// Return a List of InterfaceStatusInfo
        /// </summary>
        /// <param name="filter">A filter to the list</param>
        /// <returns>A List of InterfaceStatusInfo</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
        public override List<InterfaceStatusInfo> List(Expression<System.Func<InterfaceStatusInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                // A missing filter becomes an always-true predicate, so every row is returned.
                filter = x => true;
            }

            var fields = this.context.InterfaceStatus.Where(filter);
            var statuses = this.context.Status;

            // The inner join drops any row whose StatusId matches no status.
            var result = from fld in fields
                         join sta in statuses on fld.StatusId equals sta.Id
                         select new
                         {
                             // The query projects into an anonymous type because LINQ to Entities
                             // cannot build a mapped entity type inside a query.
                             fld.InterfaceId,
                             fld.StatusId,
                             fld.ConsoleType,
                             fld.Visible,
                             EnableUser = fld.Enable,
                             MandatoryUser = fld.Mandatory,
                             StringStatusColor = sta.BackgroundColorRgb,
                             StatusName = sta.Name,
                         };
            // ToList runs the query first, then entities are built in memory; the returned objects
            // are new and not tracked by the context.
            return result.ToList().Select(y => new InterfaceStatusInfo
            {
                InterfaceId = y.InterfaceId,
                StatusId = y.StatusId,
                ConsoleType = y.ConsoleType,
                Visible = y.Visible,
                Enable = y.EnableUser,
                Mandatory = y.MandatoryUser,
                StringStatusColor = y.StringStatusColor,
                StatusName = y.StatusName,
            }
            ).ToList();
        }

        /// <summary>
        /// Add interface status by interface
        /// </summary>
        /// <param name="interfaceId">interface id</param>
        /// <param name="type">RenlazaType</param>
        /// <param name="projectId">project id</param>
        /// <param name="modelId">model id</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
        public void AddbyInterface(int interfaceId, RenlazaType type, int? projectId, int? modelId)
        {
            Expression<System.Func<StatusInfo, bool>> filter = x => true;
            // When a project is given and the type is Client, Specialist, Company or Provider,
            // only statuses 0 and 1 are used; otherwise the statuses of the same type, project and
            // model are used.
            if ((projectId != null) && (type == RenlazaType.Client || type == RenlazaType.Specialist || type == RenlazaType.Company || type == RenlazaType.Provider))
            {
                filter = x => x.Id == 0 || x.Id == 1;
            }
            else
            {
                filter = x => x.Type == type && x.ProjectId == projectId && x.ModelId == modelId;
            }

            // Enum.GetValues yields object values, hence the cast below; for example, two matching
            // statuses give two rows for each console type value.
            foreach (var consoleType in System.Enum.GetValues(typeof(RenlazaConsoleType)))
            {
                // Status ids are loaded with ToList before the new entities are built, because
                // entities cannot be constructed inside the database query.
                context.InterfaceStatus.AddRange(context.Status.Where(filter).Select(s => s.Id).ToList().Select(y => new InterfaceStatusInfo
                {
                    InterfaceId = interfaceId,
                    StatusId = y,
                    ConsoleType = (RenlazaConsoleType)consoleType,
                    Visible = true,
                    Enable = true,
                    Mandatory = false
                }));
            }
            // All rows added across the loop are saved in one call.
            context.SaveChanges();
        }

        /// <summary>
        /// Delele interface status by interface
        /// </summary>
        /// <param name="interfaceId">interface id</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
        public void DeletebyInterface(int interfaceId)
        {
            // RemoveRange enumerates the query, loading the matching rows and marking them
            // deleted; when none match, nothing is removed.
            context.InterfaceStatus.RemoveRange(context.InterfaceStatus.Where(x => x.InterfaceId == interfaceId));
            context.SaveChanges();
        }

        /// <summary>
        /// Add interface status by status
        /// </summary>
        /// <param name="statusId">status id</param>
        /// <param name="type">RenlazaType</param>
        /// <param name="projectId">project id</param>
        /// <param name="modelId">model id</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
        public void AddbyStatus(int statusId, RenlazaType type, int? projectId, int? modelId)
        {
            foreach (var consoleType in System.Enum.GetValues(typeof(RenlazaConsoleType)))
            {
                // Every interface of the same type, project and model gets one row for this status
                // for each console type value, all flags set except Mandatory.
                context.InterfaceStatus.AddRange(context.Interfaces.Where(x => x.Type == type && x.ProjectId == projectId && x.ModelId == modelId).Select(s => s.Id).ToList().Select(y => new InterfaceStatusInfo
                {
                    InterfaceId = y,
                    StatusId = statusId,
                    ConsoleType = (RenlazaConsoleType)consoleType,
                    Visible = true,
                    Enable = true,
                    Mandatory = false
                }));
            }
            context.SaveChanges();
        }

        /// <summary>
        /// Delele interface status by status
        /// </summary>
        /// <param name="statusId">status id</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
        public void DeletebyStatus(int statusId)
        {
            context.InterfaceStatus.RemoveRange(context.InterfaceStatus.Where(x => x.StatusId == statusId));
            context.SaveChanges();
        }
    }
}
