namespace Renlaza.ASMS.Business.Rules
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;

    /// <seealso cref="Renlaza.ASMS.Interfaces.IShifts" />
    public class Shifts : IShifts
    {
        /// <summary>
        /// The context
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// The lazy module shift
        /// </summary>
        private readonly Lazy<ShiftDAO> lazyModuleShift;

        /// <summary>
        /// Gets the module shift.
        /// </summary>
        /// <value>
        /// The module shift.
        /// </value>
        private ShiftDAO moduleShift
        {
            get
            {
                return this.lazyModuleShift.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shifts"/> class.
        /// </summary>
        /// <param name="_context">The context.</param>
        /// <param name="_lazyModuleShift">The lazy module shift.</param>
        public Shifts(BaseContext _context, Lazy<ShiftDAO> _lazyModuleShift)
        {
            context = _context;
            // The DAO is created only on first use of moduleShift.
            this.lazyModuleShift = _lazyModuleShift;
        }

        /// <summary>
        /// Lists the by group.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ShiftInfo> ListbyGroup(int groupId)
        {
            return this.moduleShift.ListbyGroup(groupId);
        }

        /// <summary>
        /// Lists the by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ShiftInfo> ListbyUser(int userId)
        {
            return this.moduleShift.ListbyUser(userId);
        }

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Delete(int id)
        {
            this.moduleShift.Delete(id);
        }
        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public ShiftInfo GetObject(Int32 id)
        {
            return this.moduleShift.GetObject(id);
        }
        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Update(ShiftInfo item)
        {
            this.moduleShift.Update(item);
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Add(ShiftInfo item)
        {
            // A shift with a user is checked only against that user's shifts for the same start
            // and end. The group is checked only when no user is set. If either date is missing,
            // no check runs and the shift is added as is.
            if (item.UserId != null
                    && item.StartDate != null
                    && item.EndDate != null)
            {
                if (this.moduleShift.ExistsbyUser(item.UserId.Value, item.StartDate.Value, item.EndDate.Value))
                {
                    // The duplicate is rejected before anything is written, with the EntityExist
                    // code that the DataAccessPolicy handler receives.
                    throw new DataAccessException(DataAccessException.CodeEnum.EntityExist);
                }
            }
            else if (item.GroupId != null
                    && item.StartDate != null
                    && item.EndDate != null
                    && this.moduleShift.ExistsbyGroup(item.GroupId.Value, item.StartDate.Value, item.EndDate.Value))
            {
                throw new DataAccessException(DataAccessException.CodeEnum.EntityExist);
            }
            // This line is reached when no check applied or when the check found nothing.
            this.moduleShift.Add(item);
        }
        /// <summary>
        /// Gets the active bygroup.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns></returns>
        public ShiftInfo GetActivebyGroup(int groupId)
        {
            // DateTime.Now carries the time of day and the server's local time zone, so the shift
            // found as active depends on the server clock, not just on the date.
            var today = DateTime.Now;
            return this.moduleShift.GetActivebyGroup(groupId, today);
        }
        /// <summary>
        /// Gets the active by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        public ShiftInfo GetActivebyUser(int userId)
        {
            var today = DateTime.Now;
            return this.moduleShift.GetActivebyUser(userId, today);
        }
    }
}
