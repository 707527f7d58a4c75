using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface for project forms Managent
    /// </summary>
    public interface IForm
    {
        /// <summary>
        /// Add information for the models and items
        /// </summary>
        /// <param name="item">a form info object with all the information about the form</param>
        void Add(FormInfo item);

        /// <summary>
        /// Delete the information from models and items method, inhability the function as active
        /// </summary>
        /// <param name="id">the form id</param>
        void Delete(int id);

        /// <summary>
        /// Gets an element information using its identifier
        /// </summary>
        /// <param name="id">the element identifier, use the model or item identifier or 0 if the is the global information</param>
        /// <returns>Element information with included form information</returns>
        FormInfo GetObject(int id);

        /// <summary>
        /// Modify the information of the element, model or item
        /// </summary>
        /// <param name="item">the form information</param>
        void Update(FormInfo item);
        
        /// <summary>
        /// Gets the information avaliable fro the global information
        /// </summary>
        /// <param name="type">the element type</param>
        /// <param name="projectId">the element identifier</param>
        /// <returns>List of form info with the information of the global information</returns>
        List<FormInfo> ListbyProject(RenlazaType type, int projectId);

        /// <summary>
        /// Gets the information avaliable fro the model or item information
        /// </summary>
        /// <param name="type">the element type</param>
        /// <param name="modelId">the element identifier</param>
        /// <returns>List of form info with the information of the especific information</returns>
        List<FormInfo> ListbyModel(RenlazaType type, int modelId);

        /// <summary>
        /// Search forms
        /// </summary>
        /// <param name="text">Text to search </param>
        /// <param name="type"> arandatype</param>
        /// <param name="projectId">project id</param>
        /// <param name="modelId">model id</param>
        /// <returns>List of forms</returns>
        List<FormInfo> Search(string text, RenlazaType? type = null, int? projectId = null, int? modelId = null);
    }
}
