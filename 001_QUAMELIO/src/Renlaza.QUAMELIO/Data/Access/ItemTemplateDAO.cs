/*
 * Reads, deletes and filters item templates through a generic base data-access class bound to the
 * QUAMELIO context. A single lookup by id builds one query that left-joins the template to
 * service, category, user, group, company and CI tables to fetch display names, then builds the
 * result in memory. Listing by project and case type passes the filter built by GeneralClause to
 * the base List, and WhereClause builds a separate filter for searching by name.
 */
namespace Renlaza.QUAMELIO.Data.Access
{
    #region NameSpaces

    using System.Collections.Generic;
    using System.Linq;
    using Renlaza.QUAMELIO.Data.Context;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.Common.Exceptions;

    #endregion NameSpaces

    /// <summary>
    /// Is responsible for execute the DI methods
    /// </summary>
    /// <seealso cref= "BaseDAO{ItemTemplateInfo, QUAMELIOContext}" />
    public class ItemTemplateDAO : BaseDAO<ItemTemplateInfo, QUAMELIOContext>
    {
        #region Builders

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemTemplateDAO" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ItemTemplateDAO(QUAMELIOContext context) : base(context)
        {
        }

        #endregion Builders

        #region Metodos Ínterfaz

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>ItemTemplateInfo.</returns>
        [ExceptionCallHandler(PolicyType.Exception)]
        public ItemTemplateInfo GetObject(int id)
        {
            // Each GroupJoin, DefaultIfEmpty and SelectMany triple acts as a left outer join, so a
            // template with no matching service, category, user and so on still yields a row. Each
            // join wraps the previous anonymous object in a new x, so the template ends eight x's
            // deep, ServiceName seven and CiName at the top. Users is joined three times, for
            // ResponsibleId, CustomerId and UserId. Everything before ToList runs in the store,
            // and the ItemTemplateInfo is built in memory afterwards. FirstOrDefault returns null
            // when no template has the id.
            return context.ItemTemplates
                .Where(x => x.Id == id)
                .GroupJoin(context.ServiceOpened, x => x.ServiceId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, ServiceName = m.Name }))
                .GroupJoin(context.CategoriesOpened, x => x.x.CategoryId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, CategoryName = m.Name }))
                .GroupJoin(context.Users, x => x.x.x.ResponsibleId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, ResponsibleName = m.Name }))
                .GroupJoin(context.Groups, x => x.x.x.x.GroupId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, GroupName = m.Name }))
                .GroupJoin(context.Users, x => x.x.x.x.x.CustomerId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, CustomerName = m.Name }))
                .GroupJoin(context.Companies, x => x.x.x.x.x.x.CompanyId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, CompanyName = m.Name }))
                .GroupJoin(context.Users, x => x.x.x.x.x.x.x.UserId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, UserName = m.Name }))
                .GroupJoin(context.CIOpeneds, x => x.x.x.x.x.x.x.x.CiId, y => y.Id, (x, z) => new { x, z = z.DefaultIfEmpty() })
                .SelectMany(z => z.z.Select(m => new { z.x, CiName = m.Name }))
                .ToList().Select(z => new ItemTemplateInfo
                {
                    Id = z.x.x.x.x.x.x.x.x.Id,
                    Name = z.x.x.x.x.x.x.x.x.Name,
                    UserId = z.x.x.x.x.x.x.x.x.UserId,
                    CaseType = z.x.x.x.x.x.x.x.x.CaseType,
                    ProjectId = z.x.x.x.x.x.x.x.x.ProjectId,
                    CategoryId = z.x.x.x.x.x.x.x.x.CategoryId,
                    ResponsibleId = z.x.x.x.x.x.x.x.x.ResponsibleId,
                    GroupId = z.x.x.x.x.x.x.x.x.GroupId,
                    ServiceId = z.x.x.x.x.x.x.x.x.ServiceId,
                    ImpactId = z.x.x.x.x.x.x.x.x.ImpactId,
                    UrgencyId = z.x.x.x.x.x.x.x.x.UrgencyId,
                    PriorityId = z.x.x.x.x.x.x.x.x.PriorityId,
                    CustomerId = z.x.x.x.x.x.x.x.x.CustomerId,
                    CompanyId = z.x.x.x.x.x.x.x.x.CompanyId,
                    CiId = z.x.x.x.x.x.x.x.x.CiId,

                    ServiceName = z.x.x.x.x.x.x.x.ServiceName,
                    CategoryName = z.x.x.x.x.x.x.CategoryName,
                    ResponsibleName = z.x.x.x.x.x.ResponsibleName,
                    GroupName = z.x.x.x.x.GroupName,
                    CustomerName = z.x.x.x.CustomerName,
                    CompanyName = z.x.x.CompanyName,
                    UserName = z.x.UserName,
                    CiName = z.CiName
                }).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Delete(int id)
        {
            // Builds an entity that carries only the Id and hands it to the base Delete overload,
            // so no lookup happens first.
            Delete(new ItemTemplateInfo { Id = id });
        }

        /// <summary>
        /// Lists the by project identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="typeCase">The type essentialInfo.</param>
        /// <returns>List{ItemTemplateInfo}.</returns>
        public List<ItemTemplateInfo> ListbyProject(int projectId, RenlazaType typeCase)
        {
            // ListbyProject always supplies both arguments, so GeneralClause always adds the
            // project and case-type filter here.
            return List(GeneralClause(projectId, typeCase));
        }

        #endregion Metodos Ínterfaz

        #region Filters

        /// <summary>
        /// Wheres the clause.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Expression{Func{ItemTemplateInfo, bool}}.</returns>
        public System.Linq.Expressions.Expression<System.Func<ItemTemplateInfo, bool>> WhereClause(string text)
        {
            // Uppercasing both the search text and the name makes the match case-insensitive. For
            // example, "  printer " becomes "PRINTER" and matches a name such as "Printer Setup".
            // A null text throws here, because Trim is called on it.
            text = text.Trim().ToUpper();

            // The lambda captures the normalised text, so the filter runs only when a query that
            // uses it is executed.
            return x => x.Name.ToUpper().Contains(text);
        }

        /// <summary>
        /// Generals the clause.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns>Expression{Func{ItemTemplateInfo, bool}}.</returns>
        public System.Linq.Expressions.Expression<System.Func<ItemTemplateInfo, bool>> GeneralClause(int? projectId = null, RenlazaType? type = null)
        {
            // Starting from an always-true expression means that, when no filter is added, every
            // template matches.
            System.Linq.Expressions.Expression<System.Func<ItemTemplateInfo, bool>> expr = x => true;

            // The filter is added only when both values are present. If just one is given, nothing
            // is filtered.
            if (projectId.HasValue && type.HasValue)
            {
                // For example, projectId 5 with a case type gives ProjectId == 5 && CaseType ==
                // type, joined with the starting expression through And.
                expr = expr.And(x => x.ProjectId == projectId.Value && x.CaseType == type);
            }

            // The result is an expression tree, so a query provider can translate it rather than
            // running it in memory.
            return expr;
        }

        #endregion Filters
    }
}
