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

    /// <seealso cref="Renlaza.ASMS.Interfaces.IModelProfiles" />
    public class ModelProfiles : IModelProfiles
    {
        /// <summary>
        /// The context
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// The lazy module profile
        /// </summary>
        private readonly Lazy<ModelProfileDAO> lazyModuleProfile;
        /// <summary>
        /// The lazy module group
        /// </summary>
        private readonly Lazy<GroupProjectDAO> lazyModuleGroup;

        /// <summary>
        /// Gets the module profile.
        /// </summary>
        /// <value>
        /// The module profile.
        /// </value>
        private ModelProfileDAO moduleProfile
        {
            get
            {
                // The DAO is built on first use only, and later calls on this instance reuse the
                // same one.
                return this.lazyModuleProfile.Value;
            }
        }

        /// <summary>
        /// Gets the module group.
        /// </summary>
        /// <value>
        /// The module group.
        /// </value>
        private GroupProjectDAO moduleGroup
        {
            get
            {
                // The group DAO follows the same lazy rule. It is only created once a project link
                // is added or removed.
                return this.lazyModuleGroup.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelProfiles"/> class.
        /// </summary>
        /// <param name="_context">The context.</param>
        /// <param name="_lazyModuleProfile">The lazy module profile.</param>
        /// <param name="_lazyModuleGroup">The lazy module group.</param>
        public ModelProfiles(BaseContext _context, Lazy<ModelProfileDAO> _lazyModuleProfile, Lazy<GroupProjectDAO> _lazyModuleGroup)
        {
            context = _context;
            this.lazyModuleProfile = _lazyModuleProfile;
            this.lazyModuleGroup = _lazyModuleGroup;
        }

        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ModelProfileInfo> List()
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
        public List<ModelProfileInfo> Search(String filter)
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
        public void Add(ModelProfileInfo item)
        {
            // Add, Update and Delete each run in their own transaction on the shared context. Any
            // exception rolls it back and is rethrown with throw, which keeps its original stack.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleProfile.Add(item);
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
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Update(ModelProfileInfo item)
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

        public ModelProfileInfo GetObject(Int32 id)
        {
            return this.moduleProfile.GetObject(id);
        }

        /// <summary>
        /// Lists the by model.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ModelProfileInfo> ListbyModel(RenlazaType type, int modelId)
        {
            return this.moduleProfile.ListbyModel(type, modelId);
        }

        /// <summary>
        /// Lists the by project.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ModelProfileInfo> ListbyProject(RenlazaType type, int projectId)
        {
            return this.moduleProfile.ListbyProject(type, projectId);
        }
        /// <summary>
        /// Lists the group.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="groupId">The group identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ModelProfileInfo> ListbyGroup(int projectId, int groupId)
        {
            return this.moduleProfile.ListbyGroup(projectId, groupId);
        }
        /// <summary>
        /// Searches the noGroup.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="groupId">The group identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ModelProfileInfo> SearchnoGroup(String filter, int projectId, int groupId)
        {
            return this.moduleProfile.SearchnoGroup(filter, projectId, groupId);
        }

        /// <summary>
        /// Adds the specified project identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="profileId">The profile identifier.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void AddProject(int projectId, int groupId, int profileId)
        {
            this.moduleGroup.Add(projectId, groupId, profileId);
        }
        /// <summary>
        /// Deletes the specified project identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="profileId">The profile identifier.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeleteProject(int projectId, int groupId, int profileId)
        {
            this.moduleGroup.Delete(projectId, groupId, profileId);
        }

        /// <summary>
        /// Deletes the by model.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        public void DeletebyModel(int modelId)
        {
            this.moduleProfile.DeletebyModel(modelId);
        }

        /// <summary>
        /// Imports the model.
        /// </summary>
        /// <param name="item">The item.</param>
        public void ImportModel(ModelInfo item)
        {
            // Maps each profile Id from the imported data to the Id it carries once saved.
            // References elsewhere in the model can then be pointed at the new rows.
            var idMap = new Dictionary<int, int>();
            foreach (ModelProfileInfo profile in item.Profiles)
            {
                var oldId = profile.Id;
                // Imported profiles always take the importing model's Id and Type before saving,
                // whatever the source held.
                profile.ModelId = item.Id;
                profile.Type = item.Type;
                this.moduleProfile.Add(profile);
                // The Id the profile carries after Add is taken as its new key.
                var newId = profile.Id;

                // When source Ids repeat, the first mapping is kept. Later profiles with the same
                // old Id are still saved but cannot be reached through the map.
                if (!idMap.ContainsKey(oldId))
                {
                    idMap.Add(oldId, newId);
                }
            }

            // Ids found in the map are replaced, and null or unknown Ids pass through unchanged.
            // Example: old profiles 7 and 8 saved as 42 and 43 give the map {7→42, 8→43}. A task
            // with ProfileId 8 becomes 43, and one with 9 stays 9. This must run after every
            // profile is saved, because only then is the map complete.
            int? Remap(int? id) => id.HasValue && idMap.TryGetValue(id.Value, out int mapped) ? mapped : id;

            // The model's own profile, state behaviors, tasks and approvals are rewritten in place
            // on item. Nothing in this method saves them.
            item.ProfileId = Remap(item.ProfileId);
            foreach (var state in item.States)
            {
                state.Behavior = Remap(state.Behavior);
            }
            foreach (var task in item.Tasks)
            {
                task.ProfileId = Remap(task.ProfileId);
            }
            foreach (var approval in item.Approvals)
            {
                approval.ProfileId = Remap(approval.ProfileId);
            }
        }
        /// <summary>
        /// Adds the by model.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <returns></returns>
        public int AddbyModel(RenlazaType type, int modelId)
        {
            // Each call adds one profile named "Default" for the model and returns the Id it
            // carries after Add.
            var item = new ModelProfileInfo()
            {
                Name = "Default",
                Description = "Default Profile",
                ModelId = modelId,
                Type = type
            };
            this.moduleProfile.Add(item);
            return item.Id;
        }
    }
}
