using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Contract for model profiles, which can be listed by model or by project and linked to groups
    /// within a project. The type argument on the listing and AddbyModel methods selects the kind
    /// of model, as the parameter notes on ListbyModel state.
    /// </summary>
    public interface IModelProfiles
    {
        /// <summary>
        /// Method to get object info
        /// </summary>
        /// <param name="id">Id object</param>
        ModelProfileInfo GetObject(int id);

        /// <summary>
        /// Method to add object
        /// </summary>
        void Add(ModelProfileInfo item);

        /// <summary>
        /// Method to update object
        /// </summary>
        void Update(ModelProfileInfo item);

        /// <summary>
        /// Method to delete object
        /// </summary>
        void Delete(int profileId);

        /// <summary>
        /// Method to list object by profiles on the context
        /// </summary>
        List<ModelProfileInfo> List();

        /// <summary>
        /// Method to search object
        /// </summary>
        List<ModelProfileInfo> Search(string filter);

        /// <summary>
        /// Method to get objects by modules
        /// </summary>
        /// <param name="type">knwlModel - oprModel</param>
        /// <param name="modelId">module identifier</param>
        /// <returns>ModelProfeleInfo</returns>
        List<ModelProfileInfo> ListbyModel(RenlazaType type, int modelId);
        /// <summary>
        /// Method to get objects by projects
        /// </summary>
        /// <param name="type">knwlModel - oprModel</param>
        /// <param name="projectId">project identifier</param>
        /// <returns>ModelProfeleInfo</returns>
        List<ModelProfileInfo> ListbyProject(RenlazaType type, int projectId);
        /// <summary>
        /// Profiles are linked to a group within a project, so a lookup needs both identifiers.
        /// </summary>
        List<ModelProfileInfo> ListbyGroup(int projectId, int groupId);
        List<ModelProfileInfo> SearchnoGroup(string filter, int projectId, int groupId);
        /// <summary>
        /// A link is keyed by the project, group and profile together. DeleteProject has to be
        /// given the same three values that AddProject used.
        /// </summary>
        void AddProject(int projectId, int groupId, int profileId);
        void DeleteProject(int projectId, int groupId, int profileId);        

        /// <summary>
        /// It permit to import a profiles objects
        /// </summary>
        void ImportModel(ModelInfo item);
        void DeletebyModel(int modelId);
        /// <summary>
        /// Unlike the other add methods, this one returns an int.
        /// </summary>
        int AddbyModel(RenlazaType type, int modelId);
    }
}
