namespace Renlaza.ASMS.Data.Access
{
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;

    /// <summary>
    /// Manage the relationship between the Fields and the console status
    /// </summary>
    public class FieldStatusDAO : BaseDAO<FieldStatusInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the FieldStatusDAO class
        /// </summary>
        /// <param name="context">Context used for the proper functioning of data access.</param>
        public FieldStatusDAO(BaseContext context)
            : base(context)
        {
            // Se esta inicializando intencionalmente sin nada mas
        }

        /// <summary>
        /// Update a entity <see cref="FieldStatusInfo"/>
        /// </summary>
        /// <param name="record">a entity <see cref="FieldStatusInfo"/></param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.DataAccess)]
        public override void Update(FieldStatusInfo record)
        {
            // A row is identified by FieldId, StatusId and ConsoleType together. Local only
            // searches entities already tracked, so no database read happens here.
            var local = context.FieldStatus.Local.Where(x => x.FieldId == record.FieldId && x.StatusId == record.StatusId && x.ConsoleType == record.ConsoleType).FirstOrDefault();
            if (local != null)
            {
                // Copying onto the tracked instance avoids attaching a second object with the same
                // key, which the context would reject.
                context.Entry(local).CurrentValues.SetValues(record);
            }
            else
            {
                // An untracked record is attached as Modified, so every column of record is
                // written and the row must already exist.
                context.Entry(record).State = EntityState.Modified;
            }

            context.SaveChanges();
        }

        /// <summary>
        /// Returns a list of status that can be applied to a custom field in a <see cref="Renlaza.ASMS.Entities.RenlazaConsoleType"/>
        /// </summary>
        /// <param name="type">Type field</param>
        /// <param name="modelId">id model </param>
        /// <returns>A list <see cref="FieldStatusInfo"/></returns>
        public List<FieldStatusInfo> ListbyModel(RenlazaType type, int modelId)
        {
            // Only model-level fields count here: same type and model, with a null ProjectId.
            return List(y => context.Fields.Where(x => x.Type == type && x.ModelId == modelId && x.ProjectId == null).Select(x => x.Id).Contains(y.FieldId));
        }

        /// <summary>
        /// Returns a list of status that can be applied to a custom field in a <see cref="Renlaza.ASMS.Entities.RenlazaConsoleType"/>
        /// </summary>
        /// <param name="type">Type field</param>
        /// <param name="projectId">id proyect</param>
        /// <returns>A list <see cref="FieldStatusInfo"/></returns>
        public List<FieldStatusInfo> ListbyProject(RenlazaType type, int projectId)
        {
            return List(y => context.Fields.Where(x => x.Type == type && x.ProjectId == projectId && x.ModelId == null).Select(x => x.Id).Contains(y.FieldId));
        }

        /// <summary>
        /// Returns a list of status that can be applied to a custom field in the specified console type.
        /// </summary>
        /// <param name="fieldId">Field identifier</param>
        /// <param name="consoleType">type console</param>
        /// <returns>A list <see cref="FieldStatusInfo"/></returns>
        public List<FieldStatusInfo> ListbyField(int fieldId, RenlazaConsoleType consoleType)
        {
            return List(x => x.FieldId == fieldId && x.ConsoleType == consoleType);
        }

        /// <summary>
        /// Obtains the list of relationships corresponding to a field in the specified console type
        /// </summary>
        /// <param name="filter">filter lambda</param>
        /// <returns>List FieldStatusInfo records</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.DataAccess)]
        public override List<FieldStatusInfo> List(System.Linq.Expressions.Expression<System.Func<FieldStatusInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                // A null filter becomes always-true so the Where below always receives a
                // predicate.
                filter = x => true;
            }

            var fld = context.FieldStatus.Where(filter);

            var sta = context.Status;

            // This is an inner join, so relations whose StatusId has no status row are dropped.
            // The anonymous type is materialized first and mapped afterwards because LINQ to
            // Entities can't construct a mapped entity type inside a query. The joined status
            // supplies StatusName and StringStatusColor.
            return fld.Join(sta, fld_ => fld_.StatusId, sta_ => sta_.Id, (y, x) => new
            {
                y.FieldId,
                y.StatusId,
                y.Visible,
                y.Enable,
                y.Mandatory,
                y.ConsoleType,
                x.BackgroundColorRgb,
                x.Name
            }).ToList().Select(y => new FieldStatusInfo
            {
                FieldId = y.FieldId,
                StatusId = y.StatusId,
                Visible = y.Visible,
                Enable = y.Enable,
                Mandatory = y.Mandatory,
                ConsoleType = y.ConsoleType,
                StringStatusColor = y.BackgroundColorRgb,
                StatusName = y.Name
            }).ToList();
        }

        /// <summary>
        /// Add a relationship between a field and the different console types
        /// </summary>
        /// <param name="fieldId">Field Identifier</param>
        /// <param name="type">Type field</param>
        /// <param name="projectId">Project Identifier</param>
        /// <param name="modelId">Model Identifier</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.DataAccess)]
        public void AddbyField(int fieldId, RenlazaType type, int? projectId, int? modelId)
        {
            Expression<System.Func<StatusInfo, bool>> filter = x => true;

            // Project-scoped Client, Specialist, Company and Provider fields get only the statuses
            // with Id 0 or 1. Every other field gets the statuses sharing its type, project and
            // model. The initial always-true filter is overwritten in both branches.
            if (projectId != null && (type == RenlazaType.Client || type == RenlazaType.Specialist || type == RenlazaType.Company || type == RenlazaType.Provider))
            {
                filter = (x) => x.Id == 0 || x.Id == 1;
            }
            else
            {
                filter = (x) => x.Type == type && x.ProjectId == projectId && x.ModelId == modelId;
            }

            // This adds one row per matching status per console type, so 2 statuses and 3 console
            // types give 6 rows. Existing rows for the field aren't checked, so a second call for
            // the same field adds them again.
            foreach (RenlazaConsoleType consoleType in System.Enum.GetValues(typeof(RenlazaConsoleType)))
            {
                // ToList fetches only the ids, so the new entities are built in memory. New
                // relations start visible, enabled and not mandatory.
                context.FieldStatus.AddRange(context.Status.Where(filter).Select(s => s.Id).ToList().Select(y => new FieldStatusInfo
                {
                    FieldId = fieldId,
                    StatusId = y,
                    ConsoleType = consoleType,
                    Visible = true,
                    Enable = true,
                    Mandatory = false
                }));
            }

            // All added rows for every console type are saved together in this one SaveChanges.
            context.SaveChanges();
        }

        /// <summary>
        /// Remove a relationship between a field and the different console types
        /// </summary>
        /// <param name="fieldId">Field Identifier</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.DataAccess)]
        public void DeletebyField(int fieldId)
        {
            // RemoveRange loads the matching rows before marking them deleted. When no rows match,
            // nothing is deleted.
            context.FieldStatus.RemoveRange(context.FieldStatus.Where(x => x.FieldId == fieldId));
            context.SaveChanges();
        }

        /// <summary>
        /// Add a relationship between a status and the fields in the different console types
        /// </summary>
        /// <param name="statusId">Status Identifier</param>
        /// <param name="type">Type field</param>
        /// <param name="projectId">Project Identifier</param>
        /// <param name="modelId">Model Identifier</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.DataAccess)]
        public void AddbyStatus(int statusId, RenlazaType type, int? projectId, int? modelId)
        {
            foreach (RenlazaConsoleType consoleType in System.Enum.GetValues(typeof(RenlazaConsoleType)))
            {
                // This mirrors AddbyField: one row per field of the same type, project and model
                // per console type, with no check for existing rows.
                context.FieldStatus.AddRange(context.Fields.Where(x => x.Type == type && x.ProjectId == projectId && x.ModelId == modelId).Select(s => s.Id).ToList().Select(y => new FieldStatusInfo
                {
                    FieldId = y,
                    StatusId = statusId,
                    ConsoleType = consoleType,
                    Visible = true,
                    Enable = true,
                    Mandatory = false
                }));
            }

            context.SaveChanges();
        }

        /// <summary>
        /// Remove the relationships between a status and the fields in the different console types
        /// </summary>
        /// <param name="statusId">Status Identifier</param>
        public void DeletebyStatus(int statusId)
        {
            context.FieldStatus.RemoveRange(context.FieldStatus.Where(x => x.StatusId == statusId));
            context.SaveChanges();
        }
    }
}
