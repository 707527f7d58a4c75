using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IIntegrations
    /// </summary>
    public interface IIntegrations
    {
        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns>List&lt;IntegrationInfo&gt;.</returns>
        List<IntegrationInfo> List();

        /// <summary>
        /// Lists the type of the by.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>List&lt;IntegrationInfo&gt;.</returns>
        List<IntegrationInfo> ListbyType(RenlazaType type);

        /// <summary>
        /// Searches the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>List&lt;IntegrationInfo&gt;.</returns>
        List<IntegrationInfo> Search(string text);

        /// <summary>
        /// Searches the type of the by.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="type">The type.</param>
        /// <returns>List&lt;IntegrationInfo&gt;.</returns>
        List<IntegrationInfo> SearchbyType(string text, RenlazaType type);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>IntegrationInfo.</returns>
        IntegrationInfo GetObject(int id);

        /// <summary>
        /// Gets the by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns>IntegrationInfo.</returns>
        IntegrationInfo GetbyUser(int userId, RenlazaType type);

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Add(IntegrationInfo item);

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(IntegrationInfo item);

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        void Delete(int id);
    }
}
