using Renlaza.ASMS.Entities;
using System.Collections.Generic;
using System.IO;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IModel
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// Adds the Module.
        /// </summary>
        /// <param name="item">The item to be added.</param>
        void Add(ModelInfo item);

        /// <summary>
        /// Deletes the Module.
        /// </summary>
        /// <param name="id">The identifier.</param>
        void Delete(int id);

        /// <summary>
        /// Gets the Module.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>ModelInfo.</returns>
        ModelInfo GetObject(int id);

        /// <summary>
        /// Updates the Module.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(ModelInfo item);

        /// <summary>
        /// Lists all Modules.
        /// </summary>
        /// <returns>List&lt;ModelInfo&gt;.</returns>
        List<ModelInfo> List();

        /// <summary>
        /// Lists the Modules by type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>List&lt;ModelInfo&gt;.</returns>
        List<ModelInfo> ListbyType(RenlazaType type);

        /// <summary>
        /// Gets the Module by name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">Indicates the Module type.</param>
        /// <returns> the module with specific type and name</returns>
        ModelInfo GetbyName(RenlazaType type, string name);

        /// <summary>
        /// Gets the default model by category id.
        /// </summary>
        /// <param name="categoryId">The category id.</param>
        /// <param name="type">The type of the item "incident, request, etc.".</param>
        /// <returns>the default module by category id.</returns>
        ModelInfo GetDefault(int categoryId, RenlazaType type);

        /// <summary>
        /// Search over all objects
        /// </summary>
        /// <param name="text">Text to look for</param>
        /// <returns>Object found</returns>
        List<ModelInfo> Search(string text);

        /// <summary>
        /// Search over all objects by type
        /// </summary>
        /// <param name="text">Text to look for</param>
        /// <param name="type">Type of the module</param>
        /// <returns>Object found</returns>
        List<ModelInfo> SearchbyType(string text, RenlazaType type);

        /// <summary>
        /// Method to insert the project objects in to new project or model
        /// </summary>
        /// <param name="name">Name of the imported module</param>
        /// <param name="input">Stream with the elements to import</param>
        void Import(string name, Stream input);

        /// <summary>
        /// Method to export module
        /// </summary>
        /// <param name="id">Module identifier</param>
        /// <param name="output">Stream that receives the object and objects children</param>
        void Export(int id, Stream output);

        /// <summary>
        /// Clone the current project and save in archytech databse.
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

        /// <summary>
        /// Method To AddFromTemplate only use internal DataBase Archytech.
        /// </summary>
        /// <param name="templateId">The template identifier.</param>
        /// <param name="name">The name.</param>
        /// <returns>Id of the new module created.</returns>
        int AddFromTemplateInternal(int templateId, string name);
    }
}
