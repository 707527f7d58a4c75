using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Extensions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Data Access for mail scripts
    /// </summary>
    public class MailScriptDAO : BaseDAO<MailScriptInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MailScriptDAO" /> class.
        /// Default constructor
        /// </summary>
        /// <param name="context">The context.</param>
        public MailScriptDAO(QUAMELIOContext context) : base(context)
        {

        }

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Delete(int id)
        {
            Delete(new MailScriptInfo { Id = id });
        }

        /// <summary>
        /// Updates an entity from Database
        /// </summary>
        /// <param name="item">Item to modify on Database</param>
        [ExceptionCallHandler(PolicyType.ExceptionShielding_LogAndReplace)]
        public override void Update(MailScriptInfo item)
        {
            this.context.Entry(item).State = System.Data.Entity.EntityState.Modified;
            this.context.Entry(item).Property(x => x.Created).IsModified = false;
            this.context.SaveChanges();
        }

        /// <summary>
        /// Return a object by id
        /// </summary>
        /// <param name="id">Id of mail Script</param>
        /// <returns>Mail Script Info</returns>
        [ExceptionCallHandler(PolicyType.ExceptionShielding_LogAndReplace)]
        public virtual MailScriptInfo GetObject(int id)
        {
            var mailScript = this.context.MailScripts
                .Where(x => x.Id == id)
                .Join(this.context.ServiceOpened, x => x.ServiceId, y => y.Id, (x, y) => new { x, ServiceName = y.Name })
                .GroupJoin(((BaseContext)this.context).Users, x => x.x.CustomerId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, z.x.ServiceName, CustomerName = m.Name }))
                .GroupJoin(((BaseContext)this.context).Users, x => x.x.x.AuthorId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x.x, z.x.ServiceName, z.x.CustomerName, AuthorName = m.Name }))
                .ToList()
                .Select(y => new MailScriptInfo
                {
                    Id = y.x.x.Id,
                    Name = y.x.x.Name,
                    Description = y.x.x.Description,
                    Created = y.x.x.Created,
                    ProjectId = y.x.x.ProjectId,
                    Type = y.x.x.Type,
                    CategoryId = y.x.x.CategoryId,
                    ServiceId = y.x.x.ServiceId,
                    AuthorId = y.x.x.AuthorId,
                    StatusId = y.x.x.StatusId,
                    UrgencyId = y.x.x.UrgencyId,
                    CustomerId = y.x.x.CustomerId,
                    CustomerName = y.CustomerName,
                    AuthorName = y.AuthorName,
                    ServiceName = y.ServiceName,
                    RegistryTypeId = y.x.x.RegistryTypeId
                })
                .FirstOrDefault();

            return mailScript;
        }

        /// <summary>
        /// List all mail scripts by dynamic filter
        /// </summary>
        /// <param name="filter">Filter for search all mail scripts by linq dynamic</param>
        /// <returns>All mail scripts</returns>
        [ExceptionCallHandler(PolicyType.ExceptionShielding_LogAndReplace)]
        public override List<MailScriptInfo> List(System.Linq.Expressions.Expression<System.Func<MailScriptInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                filter = (x => true);
            }

            return this.context.MailScripts
                .AsNoTracking()
                .Where(filter)
                .Join(this.context.ServiceOpened, x => x.ServiceId, y => y.Id, (x, y) => new { x, ServiceName = y.Name })
                .Join(this.context.CategoriesOpened, x => x.x.CategoryId, y => y.Id, (x, y) => new { x.x, x.ServiceName, CategoryName = y.Name })
                .ToList()
                .Select(y => new MailScriptInfo
                {
                    Id = y.x.Id,
                    Name = y.x.Name,
                    Description = y.x.Description,
                    Created = y.x.Created,
                    ProjectId = y.x.ProjectId,
                    Type = y.x.Type,
                    CategoryId = y.x.CategoryId,
                    ServiceId = y.x.ServiceId,
                    AuthorId = y.x.AuthorId,
                    StatusId = y.x.StatusId,
                    UrgencyId = y.x.UrgencyId,
                    CustomerId = y.x.CustomerId,
                    ServiceName = y.ServiceName,
                    CategoryName = y.CategoryName,
                    RegistryTypeId = y.x.RegistryTypeId
                })
                .OrderBy(x => x.Name)
                .ToList();
        }

        /// <summary>
        /// Gets the mail scripts in a specific project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>
        /// The mail script's list
        /// </returns>
        public List<MailScriptInfo> ListbyProject(int projectId)
        {
            return this.List(x => x.ProjectId == projectId);
        }

        /// <summary>
        /// Gets the mail scripts in a specific project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="type">The type <see cref="RenlazaType"/></param>
        /// <returns>
        /// The mail script's list
        /// </returns>
        public List<MailScriptInfo> List(int projectId, RenlazaType type)
        {
            return this.List(x => x.ProjectId == projectId && x.Type == type);
        }
    }
}
