using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Provides methods to model profile interaction
    /// </summary>
    public class ModelProfileDAO : BaseDAO<ModelProfileInfo, BaseContext>
    {
        /// <summary>
        /// Default constructor to ModelProfileDAO object.
        /// </summary>
        public ModelProfileDAO(BaseContext context)
            : base(context)
        { }

        /// <summary>
        /// Deletes a modelProfileInfo by id.
        /// </summary>
        /// <param name="id">ModelProfile Id.</param>
        public void Delete(int id)
        {
            Delete(new ModelProfileInfo { Id = id });
        }

        /// <summary>
        /// Override the <see cref="BaseDAO{TEntity,TContext}.List"/> method.
        /// </summary>
        /// <param name="filter">Filter clause.</param>
        /// <returns> A sorted list of model profiles.</returns>
        public override List<ModelProfileInfo> List(System.Linq.Expressions.Expression<System.Func<ModelProfileInfo, bool>> filter = null)
        {
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Search a model profile info object
        /// </summary>
        /// <param name="filter">Parameter to find model profiles</param>
        /// <returns>List ModelProfileInfo</returns>
        public List<ModelProfileInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        /// <summary>
        /// Builds a filter matching model profiles whose name or description contains the text
        /// </summary>
        /// <param name="text">Text to search</param>
        /// <returns>Filter expression</returns>
        private System.Linq.Expressions.Expression<System.Func<ModelProfileInfo, bool>> WhereClause(string text)
        {
            text = text.Trim().ToUpper();
            return x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text);
        }

        /// <summary>
        /// Makes a list according to the model
        /// </summary>
        /// <param name="type">Type of ModelProfileInfo object you want fetch</param>
        /// <param name="modelId">Parameter the model id</param>
        /// <returns>List ModelProfileInfo</returns>
        public List<ModelProfileInfo> ListbyModel(RenlazaType type, int? modelId)
        {
            return this.List(x => x.Type == type && x.ModelId == modelId);
        }

        /// <summary>
        /// Makes a list according to the models
        /// </summary>
        /// <param name="modelIds">Parameter the models ids</param>
        /// <returns>List ModelProfileInfo</returns>
        public List<ModelProfileInfo> ListbyModels(int[] modelIds)
        {
            return this.List(x => modelIds.Contains(x.ModelId.Value));
        }

        /// <summary>
        /// Makes a list according to the project
        /// </summary>
        /// <param name="type">Type of ModelProfileInfo object you want fetch</param>
        /// <param name="projectId">Parameter the project id</param>
        /// <returns>List ModelProfileInfo</returns>
        public List<ModelProfileInfo> ListbyProject(RenlazaType type, int? projectId)
        {
            return this.List(x => x.Type == type && x.ProjectId == projectId);
        }

        /// <summary>
        /// Gets a list of model profiles by ProjectID and  GroupId
        /// </summary>
        /// <param name="projectId">Select::Filter of Project ID</param>
        /// <param name="groupId">Select::Filter of GroupID</param>
        /// <returns>Profile Info Objects</returns>
        public List<ModelProfileInfo> ListbyGroup(int projectId, int groupId)
        {
            return this.List(x => this.context.GroupProjects.Where(y => y.ProjectId == projectId && y.GroupId == groupId).Select(y => y.ProfileId).Contains(x.Id));
        }

        /// <summary>
        /// Search model profiles not assigned to the group in the project
        /// </summary>
        /// <param name="filter">Parameter to find model profiles</param>
        /// <returns>List ModelProfileInfo</returns>
        public List<ModelProfileInfo> SearchnoGroup(string filter, int projectId, int groupId)
        {
            System.Linq.Expressions.Expression<System.Func<ModelProfileInfo, bool>> internalFilter = this.WhereClause(filter);
            System.Linq.Expressions.Expression<System.Func<ModelProfileInfo, bool>> externalFilter = x => !this.context.GroupProjects.Where(y => y.ProjectId == projectId && y.GroupId == groupId).Select(y => y.ProfileId).Contains(x.Id);

            return this.List(internalFilter.And(externalFilter));
        }

        /// <summary>
        /// Delete model profiles by model Id
        /// </summary>
        /// <param name="modelId">Id of model for delete</param>
        public void DeletebyModel(int modelId)
        {
            this.context.ModelProfiles.RemoveRange(this.context.ModelProfiles.Where(x => x.ModelId == modelId));
            this.context.SaveChanges();
        }
    }
}
