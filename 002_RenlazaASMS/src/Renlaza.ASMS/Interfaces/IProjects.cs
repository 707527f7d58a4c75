using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IProjects
    /// </summary>
    public interface IProjects
    {
        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item to be added.</param>
        void Add(ProjectInfo item);

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(ProjectInfo item);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns> ProjectInfo.</returns>
        ProjectInfo GetObject(int id);

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        void Delete(int id);

        /// <summary>
        /// Lists the all Projects.
        /// </summary>
        /// <returns>List&lt;ProjectInfo&gt;.</returns>
        List<ProjectInfo> List();

        /// <summary>
        /// Lists the by client.
        /// </summary>
        /// <param name="clientId">The client identifier.</param>
        /// <returns>List&lt;ProjectInfo&gt;.</returns>
        List<ProjectInfo> ListByClient(int clientId);

        /// <summary>
        /// Lists the by specialist.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>List&lt;ProjectInfo&gt;.</returns>
        List<ProjectInfo> ListBySpecialist(int userId);

        /// <summary>
        /// Lists all.
        /// </summary>
        /// <returns>List&lt;ProjectInfo&gt;.</returns>
        List<ProjectInfo> ListAll();

        /// <summary>
        /// Lists all by client.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>List&lt;ProjectInfo&gt;.</returns>
        List<ProjectInfo> ListAllByClient(int userId);

        /// <summary>
        /// Returns all projects with the same relation of the user specific by id.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>List&lt;ProjectInfo&gt;.</returns>
        List<ProjectInfo> ListAllBySpecialist(int userId);

        /// <summary>
        /// Searches the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>List&lt;ProjectInfo&gt;.</returns>
        List<ProjectInfo> Search(string text);

        /// <summary>
        /// Searches the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>List&lt;ProjectInfo&gt;.</returns>
        List<ProjectInfo> SearchAll(string text);

        /// <summary>
        /// Method to insert the project objects in to new project or model
        /// </summary>
        /// <param name="name">Name of the imported project</param>
        /// <param name="input">Stream with the elements to import</param>
        void Import(string name, System.IO.Stream input);

        /// <summary>
        /// Method to export project
        /// </summary>
        /// <param name="id">Project identifier</param>
        /// <param name="output">Stream that receives the object and objects children</param>
        void Export(int id, System.IO.Stream output);

        /// <summary>
        /// Clone the current project and save in archytech database.
        /// </summary>
        /// <param name="id">target module id.</param>
        /// <param name="name">name for the new module.</param>
        /// <returns>Id of the new inserted module.</returns>
        int Clone(int id, string name);

        /// <summary>
        /// Method to save a current module as template.
        /// </summary>
        /// <param name="id">source module id.</param>
        /// <param name="name">new module name.</param>
        /// <returns>Id of the new template module.</returns>
        int SaveAsTemplate(int id, string name);

        /// <summary>
        /// Method to add module from template.
        /// </summary>
        /// <param name="templateId">source module id.</param>
        /// <param name="name">new module name.</param>
        /// <returns>Id of the new template module.</returns>
        int AddFromTemplate(int templateId, string name);
    }
}
