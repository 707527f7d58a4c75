using Renlaza.ASMS.Entities;
using Renlaza.Common.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IMail
    /// </summary>
    public interface IMail
    {
        /// <summary>
        /// Adds the server.
        /// </summary>
        /// <param name="item">The item.</param>
        void AddServer(MailAccountInfo item);

        /// <summary>
        /// Deletes the server.
        /// </summary>
        /// <param name="id">The identifier.</param>
        void DeleteServer(int id);

        /// <summary>
        /// Updates the server.
        /// </summary>
        /// <param name="item">The item.</param>
        void UpdateServer(MailAccountInfo item);

        /// <summary>
        /// Gets the server.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>MailAccountInfo.</returns>
        MailAccountInfo GetServer(int id);

        /// <summary>
        /// Lists the servers.
        /// </summary>
        /// <returns>List&lt;MailAccountInfo&gt;.</returns>
        List<MailAccountInfo> ListServers();

        /// <summary>
        /// Sets the default server.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="application">The application.</param>
        /// <param name="projectId">The project identifier.</param>
        void SetDefaultServer(int id, ApplicationCode application, int? projectId = null);

        /// <summary>
        /// Removes the default server.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="projectId">The project id.</param>
        void RemoveDefaultServer(ApplicationCode application, int? projectId = null);

        /// <summary>
        /// Sends the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="application">The application.</param>
        /// <param name="projectId">The project identifier.</param>
        void SendMail(MailInfo item, ApplicationCode? application = null, int? projectId = null);

        /// <summary>
        /// Gets the mail.
        /// </summary>
        /// <param name="templateId">The template identifier.</param>
        /// <param name="serverId">The server identifier.</param>
        /// <param name="application">The application.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="categoryId">The category identifier.</param>
        /// <returns>MailInfo.</returns>
        MailInfo GetMail(int? templateId, int? serverId, ApplicationCode? application = null, int? projectId = null, RenlazaType? categoryId = null);

        /// <summary>
        /// Gets the default server.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="projectId">The project id.</param>
        /// <returns>MailAccountInfo.</returns>
        MailAccountInfo GetDefaultServer(ApplicationCode application, int? projectId = null);

        /// <summary>
        /// Gets email object.
        /// </summary>
        /// <param name="template">The mail template.</param>
        /// <param name="server">The mail account.</param>
        /// <returns>Mail object to send.</returns>
        MailInfo GetMail(MailTemplateInfo template, MailAccountInfo server);

        //_______________ Mail Templates


        /// <summary>
        /// Adds the Template.
        /// </summary>
        /// <param name="item">The item.</param>
        void AddTemplate(MailTemplateInfo item);

        /// <summary>
        /// Deletes the Template.
        /// </summary>
        /// <param name="id">The identifier.</param>
        void DeleteTemplate(int id);

        /// <summary>
        /// Updates the Template.
        /// </summary>
        /// <param name="item">The item.</param>
        void UpdateTemplate(MailTemplateInfo item);

        /// <summary>
        /// Gets the Template.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>MailTemplateInfo.</returns>
        MailTemplateInfo GetTemplate(int id);

        /// <summary>
        /// Lists the templates by project.
        /// </summary>
        /// <param name="projectId">The identifier.</param>
        /// <param name="type">The type of mail.</param>
        /// <returns>List&lt;MailTemplateInfo&gt;.</returns>
        List<MailTemplateInfo> ListTemplatesbyProject(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the templates by model.
        /// </summary>
        /// <param name="modelId">The Model identifier.</param>
        /// <param name="type">The type of mail.</param>
        /// <returns>List&lt;MailTemplateInfo&gt;.</returns>
        List<MailTemplateInfo> ListTemplatesbyModel(int modelId, RenlazaType type);

        /// <summary>
        /// Gets the default template.
        /// </summary>
        /// <param name="categoryId">The category identifier.</param>
        /// <param name="projectId">The identifier.</param>
        /// <param name="modelId">The Model identifier.</param>
        /// <returns>MailTemplateInfo.</returns>
        MailTemplateInfo GetDefaultTemplate(RenlazaType categoryId, int? projectId = null, int? modelId = null);
    }
}
