namespace Renlaza.CMDB.Data.Access
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.CMDB.Data.Context;
    using Renlaza.CMDB.Entities;
    using Common.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides the methods to obtain database data for audit.
    /// </summary>
    public class AuditDAO : BaseDAO<AuditInfo, CMDBContext>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Renlaza.CMDB.Data.Access.AuditDAO"/> class.
        /// </summary>
        /// <param name="context">Context of the database to connect.</param>
        public AuditDAO(CMDBContext context) : base(context)
        {
        }

        #endregion

        #region Delete

        /// <summary>
        /// Delete a audit by id.
        /// </summary>
        /// <param name="id">Represents the object identifier.</param>
        public void Delete(int id)
        {
            // Only the key is set on the entity passed to the base Delete.
            Delete(new AuditInfo
            {
                Id = id
            });
        }

        #endregion Delete

        #region Update

        /// <summary>
        /// Update a audit.
        /// </summary>
        /// <param name="item">Entity of the audit to update.</param>
        [ExceptionCallHandler(PolicyType.ExceptionTransactional)]
        public override void Update(AuditInfo item)
        {
            // Entity Framework throws when a second instance with an already tracked key is
            // attached. So when a tracked instance exists, the values are copied onto it instead.
            var single = context.Audits.Local.FirstOrDefault(x => x.Id == item.Id);

            if (single != null)
            {
                // SetValues copies scalar properties only; navigation properties on item are not
                // applied.
                context.Entry(single).CurrentValues.SetValues(item);
            }
            else
            {
                context.Entry(item).State = System.Data.Entity.EntityState.Modified;
            }
            // Changes are saved at once, together with anything else pending in this context.
            context.SaveChanges();
        }

        #endregion Update

        #region List

        /// <summary>
        /// Get Audit.
        /// </summary>
        /// <param name="id">Represents the audit identifier.</param>
        /// <returns>Representation of a audit.</returns>
        public AuditInfo GetObject2(int id)
        {
            // Calls the base GetObject directly, bypassing the join with users done in the
            // override below.
            return base.GetObject(id);
        }

        #endregion List

        #region List

        /// <summary>
        /// Get Audit.
        /// </summary>
        /// <param name="id">Represents the audit identifier.</param>
        /// <returns>Representation of a audit.</returns>
        [ExceptionCallHandler(PolicyType.ExceptionTransactional)]
        public virtual AuditInfo GetObject(int id)
        {
            // This is an inner join. An audit whose ResponsibleId has no matching user yields
            // null, the same as an unknown id.
            var queryAudits = context.Audits.Where(x => x.Id == id);
            var queryUsers = context.Users;

            // Rows are materialized before AuditInfo is built, so the projection runs in memory
            // and returns a new instance the context does not track.
            var infoDb = queryAudits.Join(
                queryUsers,
                audit => audit.ResponsibleId,
                user => user.Id,
                (audit, user) => new
                {
                    audit,
                    ResponsibleName = user.Name
                })
                .ToList()
                .Select(y => new AuditInfo
                {
                    Id = y.audit.Id,
                    Name = y.audit.Name,
                    Description = y.audit.Description,
                    ResponsibleId = y.audit.ResponsibleId,
                    ResponsibleName = y.ResponsibleName,
                    ProjectId = y.audit.ProjectId,
                    TemplateId = y.audit.TemplateId,
                    ScheduleFlag = y.audit.ScheduleFlag,
                    InitialDate = y.audit.InitialDate,
                    FinalDate = y.audit.FinalDate,
                    HasAlarm = y.audit.HasAlarm,
                    ModifierId = y.audit.ModifierId,
                    ModifiedDate = y.audit.ModifiedDate,
                    AlertDay = y.audit.AlertDay
                }).FirstOrDefault();

            return infoDb;
        }

        /// <summary>
        /// Get a audit list by project.
        /// </summary>
        /// <param name="projectId">Represents the project identifier.</param>
        /// <returns>Representation of a audit list.</returns>
        public List<AuditInfo> ListbyProject(int projectId)
        {
            return this.List(x => x.ProjectId == projectId);
        }

        /// <summary>
        /// Get a audit list to expiry by project.
        /// </summary>
        /// <param name="projectId">Represents the project identifier.</param>
        /// <returns>Representation of a audit list.</returns>
        public List<AuditInfo> ListToExpiry(int projectId)
        {
            // DateTime.Now is the local time of the server.
            var now = DateTime.Now;
            // Only the null checks run in the database; the alert window is tested in memory on
            // the returned list. An audit is listed from FinalDate minus AlertDay days onward and
            // stays listed after FinalDate. Example: a FinalDate on the 20th with AlertDay 5 is
            // listed from the 15th.
            return this.List(x => x.ProjectId == projectId && x.FinalDate.HasValue && x.AlertDay.HasValue).Where(x => x.FinalDate.Value.AddDays(-x.AlertDay.Value) <= now).ToList();
        }

        public List<AuditInfo> ListPending(DateTime now)
        {
            // Unlike ListToExpiry, this covers all projects, requires HasAlarm and excludes
            // scheduled audits. The caller supplies the reference time.
            return this.List(x => x.HasAlarm && !x.ScheduleFlag && x.FinalDate.HasValue && x.AlertDay.HasValue).Where(x => x.FinalDate.Value.AddDays(-x.AlertDay.Value) <= now).ToList();

        }

      

        #endregion List
    }
}
