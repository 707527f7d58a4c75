using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Provides methods for mail templates.
    /// </summary>
    public class MailTemplateDAO : BaseDAO<MailTemplateInfo, BaseContext>
    {
        /// <summary>
        /// Default constructor of MailTemplateDAO
        /// </summary>
        /// <param name="context">Context Database used to conection database</param>
        public MailTemplateDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// List the MailTemplateInfo object
        /// </summary>
        /// <param name="filter">Filter entity</param>
        /// <returns>List MailTemplate</returns>
        public override List<MailTemplateInfo> List(System.Linq.Expressions.Expression<System.Func<MailTemplateInfo, bool>> filter = null)
        {
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Builds a filter matching MailTemplates whose name or body contains the text
        /// </summary>
        /// <param name="text">Text to search</param>
        /// <returns>Filter expression</returns>
        private System.Linq.Expressions.Expression<System.Func<MailTemplateInfo, bool>> WhereClause(string text)
        {
            text = text.Trim().ToUpper();
            return x => x.Name.ToUpper().Contains(text) || x.Body.ToUpper().Contains(text);
        }

        /// <summary>
        /// Search a MailTemplateInfo object
        /// </summary>
        /// <param name="filter">Text to search</param>
        /// <returns>List MailTemplate find</returns>
        public List<MailTemplateInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        /// <summary>
        /// Delete a MailTemplateInfo object
        /// </summary>
        /// <param name="id">id MailTemplate to delete</param>
        public void Delete(int id)
        {
            Delete(new MailTemplateInfo { Id = id });
        }

        /// <summary>
        /// Update a MailTemplateInfo object
        /// </summary>
        /// <param name="item">item to update</param>
        [ExceptionCallHandler]
        public override void Update(MailTemplateInfo item)
        {
            var mailTemplate = context.MailTemplates.Local.FirstOrDefault(x => x.Id == item.Id);

            if (mailTemplate != null)
            {
                context.Entry(mailTemplate).CurrentValues.SetValues(item);
            }
            else
            {
                mailTemplate = item;
                context.Entry(mailTemplate).State = System.Data.Entity.EntityState.Modified;
            }
            context.Entry(mailTemplate).Property(x => x.IsBuiltin).IsModified = false;
            context.SaveChanges();
        }

        /// <summary>
        /// Gets a default MailTemplateInfo object
        /// </summary>
        /// <param name="type">Parameter to filter the type MailTemplate</param>
        /// <param name="projectId">Parameter to filter the project</param>
        /// <param name="modelId">Parameter to filter the model</param>
        /// <returns>a MailTemplate Info</returns>
        public MailTemplateInfo GetDefault(RenlazaType type, int? projectId = null, int? modelId = null)
        {
            return context.MailTemplates.Where(x => x.IsDefault
                                                    && x.Type == type
                                                    && x.ProjectId == projectId
                                                    && x.ModelId == modelId).FirstOrDefault();
        }

        /// <summary>
        /// Gets the MailTemplateInfo objects
        /// </summary>
        /// <param name="type">Parameter to filter the type MailTemplate</param>
        /// <param name="projectId">Parameter to filter the project</param>
        /// <param name="modelId">Parameter to filter the model</param>
        /// <returns>list of MailTemplate Info for the type param</returns>
        public List<MailTemplateInfo> List(RenlazaType type, int? projectId = null, int? modelId = null)
        {
            return context.MailTemplates
                .Where(x => x.Type == type
                            && x.ProjectId == projectId
                            && x.ModelId == modelId)
                .ToList();
        }

        /// <summary>
        /// gets the list of email templates according to project and type
        /// </summary>
        /// <param name="type">Type of Email template</param>
        /// <param name="projectId">Project identifier they can want get</param>
        /// <returns>List of email templates for send it</returns>
        public List<MailTemplateInfo> ListTemplatesbyProject(RenlazaType type, int projectId)
        {
            return context.MailTemplates.Where(x => x.Type == type && (x.ProjectId == projectId || x.ProjectId == null)).ToList();
        }

        /// <summary>
        /// gets the list of email templates according to model and type
        /// </summary>
        /// <param name="type">Type of Email template</param>
        /// <param name="modelId">Model identifier for find</param>
        /// <returns>List of email templates for send it</returns>
        public List<MailTemplateInfo> ListTemplatesbyModel(RenlazaType type, int modelId)
        {
            return context.MailTemplates.Where(x => x.Type == type && (x.ModelId == modelId || x.ModelId == null)).ToList();
        }
    }
}
