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

    /// <seealso cref="Renlaza.ASMS.Interfaces.IProfiles" />
    public class Profiles : IProfiles
    {
        /// <summary>
        /// The context
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// The lazy module profile
        /// </summary>
        private readonly Lazy<ProfileDAO> lazyModuleProfile;

        /// <summary>
        /// Gets the module profile.
        /// </summary>
        /// <value>
        /// The module profile.
        /// </value>
        private ProfileDAO moduleProfile
        {
            get
            {
                // The DAO is created on the first read of Value, and that same instance is reused
                // after that, so constructing Profiles does not build it.
                return this.lazyModuleProfile.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Profiles"/> class.
        /// </summary>
        /// <param name="_context">The context.</param>
        /// <param name="_lazyModuleProfile">The lazy module profile.</param>
        public Profiles(BaseContext _context, Lazy<ProfileDAO> _lazyModuleProfile)
        {
            // This must be the context the DAO writes through, or the transactions below do not
            // cover its work.
            context = _context;
            this.lazyModuleProfile = _lazyModuleProfile;
        }

        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ProfileInfo> List()
        {
            return this.moduleProfile.List();
        }

        /// <summary>
        /// Searches the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ProfileInfo> Search(String filter)
        {
            return this.moduleProfile.Search(filter);
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Add(ProfileInfo item)
        {
            // Add, Update and Delete run their DAO call inside a transaction begun on the injected
            // context. The call is committed only if it returns normally. The transaction covers
            // the DAO's writes only if they go through this same context instance.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleProfile.Add(item);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    // Any exception rolls the transaction back before it is rethrown. The bare
                    // throw keeps the original stack trace for the DataAccessPolicy handler and
                    // the caller.
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Update(ProfileInfo item)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleProfile.Update(item);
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
        /// Deletes the specified profile identifier.
        /// </summary>
        /// <param name="profileId">The profile identifier.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Delete(int profileId)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleProfile.Delete(profileId);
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
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]

        public ProfileInfo GetObject(Int32 id)
        {
            return this.moduleProfile.GetObject(id);
        }
        /// <summary>
        /// Gets the by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        public ProfileInfo GetbyUser(int userId, int projectId)
        {
            // GetbyUser and GetbyGroup carry no ExceptionCallHandler attribute of their own,
            // unlike the members above, and they run without a transaction.
            return this.moduleProfile.GetbyUser(userId, projectId);
        }
        /// <summary>
        /// Gets the by group.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        public ProfileInfo GetbyGroup(int groupId, int projectId)
        {
            return this.moduleProfile.GetbyGroup(groupId, projectId);
        }
    }
}
