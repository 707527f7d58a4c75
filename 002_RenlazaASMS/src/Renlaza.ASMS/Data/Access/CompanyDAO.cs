/*
 * Reads and writes company records through the shared BaseContext, building filters as expression
 * trees so they run as SQL against context.Companies. GeneralClause builds status and project/type
 * membership conditions and WhereClause builds a case-insensitive text match; the search and list
 * methods join these with And and pass the result to List, ListSearch or the inherited paged List
 * overload. List and ListSearch fetch only the grid columns and sort by Name in memory, while
 * GetCompleteObject and ListCompleteObjects load every column plus city, country, author and
 * modifier names. Update saves edits but keeps the stored AuthorId and OpenedDate.
 */
namespace Renlaza.ASMS.Data.Access
{
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    using System.Data.Entity;

    /// <summary>
    ///     Class to manage all data access CRUD operations.
    /// </summary>
    public class CompanyDAO : BaseDAO<CompanyInfo, BaseContext>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CompanyDAO" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public CompanyDAO(BaseContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Deletes by key alone: the caller needs no loaded entity, only the id.
        /// </summary>
        public void Delete(int id)
        {
            // The stub carries just Id, every other property at its default, and is handed to the
            // inherited Delete(CompanyInfo).
            Delete(new CompanyInfo { Id = id });
        }

        /// <summary>
        ///     Update an entity.
        /// </summary>
        /// <param name="item">Item to update.</param>
        [ExceptionCallHandler]
        public override void Update(CompanyInfo item)
        {
            // Looks only at entities this context already tracks, without a database query,
            // because attaching a second instance with the same key to the same context would
            // fail.
            var companyInfo = context.Companies.Local.FirstOrDefault(x => x.Id == item.Id);

            if (companyInfo != null)
            {
                // A tracked copy exists, so the incoming values are copied onto it instead of
                // attaching item.
                context.Entry(companyInfo).CurrentValues.SetValues(item);
                // Excluding AuthorId and OpenedDate from the update keeps the values set when the
                // company was created, whatever the caller sent.
                context.Entry(companyInfo).Property(x => x.AuthorId).IsModified = false;
                context.Entry(companyInfo).Property(x => x.OpenedDate).IsModified = false;
            }
            else
            {
                // Setting the state to Modified attaches item if needed and marks all its
                // properties for update; the next two lines then take out the two creation-time
                // columns.
                context.Entry(item).State = EntityState.Modified;
                context.Entry(item).Property(x => x.AuthorId).IsModified = false;
                context.Entry(item).Property(x => x.OpenedDate).IsModified = false;
            }

            // Only one SaveChanges per Update, so both branches write in a single call.
            context.SaveChanges();
        }

        /// <summary>
        /// Returns one company with lookup names filled in, or null when no row passes all the
        /// joins below.
        /// </summary>
        [ExceptionCallHandler]
        public virtual CompanyInfo GetCompleteObject(int id)
        {
            // The GroupJoin with DefaultIfEmpty and SelectMany pairs are left joins, so a missing
            // city or country catalog row leaves CityName or CountryName null. The two Joins to
            // Users are inner joins, so a company whose AuthorId or ModifierId has no matching
            // user is dropped. ToList runs the query before CompanyInfo is built, since LINQ to
            // Entities cannot construct a mapped entity type inside a query.
            return context.Companies
                .Where(x => x.Id == id)
                .GroupJoin(
                    context.CatalogValues,
                    x => x.CityId,
                    y => y.Id,
                    (x, y) => new
                    {
                        x = x,
                        y = y.DefaultIfEmpty()
                    })
                .SelectMany(z => z.y.Select(m => new
                {
                    x = z.x,
                    CityName = m.Value
                }))
                .GroupJoin(
                    context.CatalogValues,
                    x => x.x.CountryId,
                    y => y.Id,
                    (x, y) => new
                    {
                        x = x.x,
                        CityName = x.CityName,
                        y = y.DefaultIfEmpty()
                    })
                .SelectMany(z => z.y.Select(m => new
                {
                    x = z.x,
                    CityName = z.CityName,
                    CountryName = m.Value
                }))
                .Join(
                    context.Users,
                    se => se.x.AuthorId,
                    y => y.Id,
                    (se, y) => new
                    {
                        se = se,
                        AuthorName = y.Name
                    })
                .Join(
                    context.Users,
                    se => se.se.x.ModifierId,
                    y => y.Id,
                    (se, y) => new
                    {
                        se = se,
                        ModifierName = y.Name
                    })
                .ToList()
                .Select(z => new CompanyInfo
                {
                    Id = z.se.se.x.Id,
                    Name = z.se.se.x.Name,
                    Nit = z.se.se.x.Nit,
                    Contact = z.se.se.x.Contact,
                    Description = z.se.se.x.Description,
                    StatusId = z.se.se.x.StatusId,
                    Email = z.se.se.x.Email,
                    Location = z.se.se.x.Location,
                    Phone1 = z.se.se.x.Phone1,
                    Phone2 = z.se.se.x.Phone2,
                    Phone3 = z.se.se.x.Phone3,
                    Address1 = z.se.se.x.Address1,
                    Address2 = z.se.se.x.Address2,
                    Address3 = z.se.se.x.Address3,
                    WebSiteURL = z.se.se.x.WebSiteURL,
                    Ext = z.se.se.x.Ext,
                    FaxNumber = z.se.se.x.FaxNumber,
                    OpenedDate = z.se.se.x.OpenedDate,
                    ModifiedDate = z.se.se.x.ModifiedDate,
                    Mobil = z.se.se.x.Mobil,
                    CityId = z.se.se.x.CityId,
                    CityName = z.se.se.CityName,
                    CountryId = z.se.se.x.CountryId,
                    CountryName = z.se.se.CountryName,
                    AuthorId = z.se.se.x.AuthorId,
                    AuthorName = z.se.AuthorName,
                    ModifierId = z.se.se.x.ModifierId,
                    ModifierName = z.ModifierName
                })
                .FirstOrDefault();
        }

        /// <summary>
        /// Same joins and projection as GetCompleteObject, for many ids at once; the ids list
        /// becomes an IN condition, and an id with no matching row, or one dropped by the user
        /// joins, simply has no entry in the result.
        /// </summary>
        public virtual List<CompanyInfo> ListCompleteObjects(List<int> ids)
        {
            return context.Companies
                .Where(x => ids.Contains(x.Id))
                .GroupJoin(
                    context.CatalogValues,
                    x => x.CityId,
                    y => y.Id,
                    (x, y) => new
                    {
                        x = x,
                        y = y.DefaultIfEmpty()
                    })
                .SelectMany(z => z.y.Select(m => new
                {
                    x = z.x,
                    CityName = m.Value
                }))
                .GroupJoin(
                    context.CatalogValues,
                    x => x.x.CountryId,
                    y => y.Id,
                    (x, y) => new
                    {
                        x = x.x,
                        CityName = x.CityName,
                        y = y.DefaultIfEmpty()
                    })
                .SelectMany(z => z.y.Select(m => new
                {
                    x = z.x,
                    CityName = z.CityName,
                    CountryName = m.Value
                }))
                .Join(
                    context.Users,
                    se => se.x.AuthorId,
                    y => y.Id,
                    (se, y) => new
                    {
                        se = se,
                        AuthorName = y.Name
                    })
                .Join(
                    context.Users,
                    se => se.se.x.ModifierId,
                    y => y.Id,
                    (se, y) => new
                    {
                        se = se,
                        ModifierName = y.Name
                    })
                .ToList()
                .Select(z => new CompanyInfo
                {
                    Id = z.se.se.x.Id,
                    Name = z.se.se.x.Name,
                    Nit = z.se.se.x.Nit,
                    Contact = z.se.se.x.Contact,
                    Description = z.se.se.x.Description,
                    StatusId = z.se.se.x.StatusId,
                    Email = z.se.se.x.Email,
                    Location = z.se.se.x.Location,
                    Phone1 = z.se.se.x.Phone1,
                    Phone2 = z.se.se.x.Phone2,
                    Phone3 = z.se.se.x.Phone3,
                    Address1 = z.se.se.x.Address1,
                    Address2 = z.se.se.x.Address2,
                    Address3 = z.se.se.x.Address3,
                    WebSiteURL = z.se.se.x.WebSiteURL,
                    Ext = z.se.se.x.Ext,
                    FaxNumber = z.se.se.x.FaxNumber,
                    OpenedDate = z.se.se.x.OpenedDate,
                    ModifiedDate = z.se.se.x.ModifiedDate,
                    Mobil = z.se.se.x.Mobil,
                    CityId = z.se.se.x.CityId,
                    CityName = z.se.se.CityName,
                    CountryId = z.se.se.x.CountryId,
                    CountryName = z.se.se.CountryName,
                    AuthorId = z.se.se.x.AuthorId,
                    AuthorName = z.se.AuthorName,
                    ModifierId = z.se.se.x.ModifierId,
                    ModifierName = z.ModifierName
                })
                .ToList();
        }

        /// <summary>
        /// Builds the free-text condition used by every search method; text must not be null, since
        /// Trim is called on it.
        /// </summary>
        public Expression<Func<CompanyInfo, bool>> WhereClause(string text)
        {
            // Trimming and upper-casing once here lets the comparison below ignore case: " acme "
            // becomes "ACME", which matches a Name of "Acme Ltd" because "ACME LTD" contains it.
            text = text.Trim().ToUpper();

            // A company matches when any one of the listed columns contains the text; the captured
            // text is sent to the database as a query parameter.
            return x => x.Name.ToUpper().Contains(text)
                || x.Contact.ToUpper().Contains(text)
                || x.Address1.ToUpper().Contains(text)
                || x.Phone1.ToUpper().Contains(text)
                || x.Mobil.ToUpper().Contains(text)
                || x.Description.ToUpper().Contains(text)
                || x.Phone1.ToUpper().Contains(text)
                || x.Location.ToUpper().Contains(text);
        }

        /// <summary>
        /// Builds the status and project membership condition for a single optional project id.
        /// Starting from x =&gt; true gives the And calls a base to extend, and with neither
        /// projectId nor type given only the status condition can apply.
        /// </summary>
        public Expression<Func<CompanyInfo, bool>> GeneralClause(bool onlyActive, RenlazaType? type = null, int? projectId = null)
        {
            Expression<Func<CompanyInfo, bool>> expression = x => true;

            // Status 1 is the only status kept when onlyActive is set.
            if (onlyActive)
                expression = expression.And(x => x.StatusId == 1);

            // With both values, a company passes only when a ProjectCompanies row links it to that
            // project with that type; for project 5 and a type, only companies listed under
            // project 5 for that type remain.
            if (projectId.HasValue && type.HasValue)
            {
                expression = expression.And(x => context.ProjectCompanies.Where(s => s.ProjectId == projectId.Value && s.TypeId == (int)type.Value).Select(s => s.CompanyId).Contains(x.Id));
            }
            else if (projectId.HasValue && !type.HasValue)
            {
                // Project given without a type: any link to the project is enough, whatever its
                // TypeId.
                expression = expression.And(x => context.ProjectCompanies.Where(s => s.ProjectId == projectId.Value).Select(s => s.CompanyId).Contains(x.Id));
            }
            else if (!projectId.HasValue && type.HasValue)
            {
                // Type given without a project: any link with that TypeId, in any project, is
                // enough.
                expression = expression.And(x => context.ProjectCompanies.Where(s => s.TypeId == (int)type.Value).Select(s => s.CompanyId).Contains(x.Id));
            }

            return expression;
        }

        /// <summary>
        /// Same rules as the single-project overload, with the project test turned into membership
        /// in projectIds. A call with a plain int or int? project id binds to the other overload,
        /// since int does not convert to int[].
        /// </summary>
        public Expression<Func<CompanyInfo, bool>> GeneralClause(bool onlyActive, RenlazaType? type = null, int[] projectIds = null)
        {
            Expression<Func<CompanyInfo, bool>> expression = x => true;

            if (onlyActive)
                expression = expression.And(x => x.StatusId == 1);

            // projectIds is tested only for null: a non-empty array keeps companies linked to any
            // listed project, while an empty array still adds the condition and no project id can
            // be in it.
            if (projectIds != null && type.HasValue)
                expression = expression.And(x => context.ProjectCompanies.Where(s => projectIds.Contains(s.ProjectId.Value) && s.TypeId == (int)type.Value).Select(s => s.CompanyId).Contains(x.Id));
            else if (projectIds != null && !type.HasValue)
                expression = expression.And(x => context.ProjectCompanies.Where(s => projectIds.Contains(s.ProjectId.Value)).Select(s => s.CompanyId).Contains(x.Id));
            else if (projectIds == null && type.HasValue)
                expression = expression.And(x => context.ProjectCompanies.Where(s => s.TypeId == (int)type.Value).Select(s => s.CompanyId).Contains(x.Id));

            return expression;
        }

        /// <summary>
        /// Returns every company passing filter, with a null filter meaning all companies.
        /// </summary>
        [ExceptionCallHandler]
        public override List<CompanyInfo> List(Expression<Func<CompanyInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                filter = x => true;
            }
           
            // The filter is applied in the database, so only matching rows are read.
            IQueryable<CompanyInfo> Companys = context.Companies.Where(filter);

            //Columns needed by the grid
            var CompanyList = Companys
                .Select(y => new
                {
                    Id = y.Id,
                    Name = y.Name,
                    Contact = y.Contact,
                    Description = y.Description,
                    Email = y.Email, 
                    Nit = y.Nit,
                    StatusId = y.StatusId
                })
                .ToList()
                .Select(y => new CompanyInfo
                {
                    Id = y.Id,
                    Name = y.Name,
                    Contact = y.Contact,
                    Description = y.Description,
                    Email = y.Email,
                    Nit = y.Nit,
                    StatusId = y.StatusId
                })
                .OrderBy(x=>x.Name)
                .ToList();

            // The CompanyInfo objects carry only the seven grid columns; every other property is
            // left at its default, so these results are not full records.
            return CompanyList;
        }

        /// <summary>
        /// Same query and column set as List, with results ordered by Name after loading.
        /// </summary>
        [ExceptionCallHandler]
        public virtual List<CompanyInfo> ListSearch(Expression<Func<CompanyInfo, bool>> filter, ref int min, int max)
        {
            if (filter == null)
            {
                filter = x => true;
            }

            IQueryable<CompanyInfo> Companys = context.Companies.Where(filter);

            //Columns needed by the grid
            var CompanyList = Companys
                .Select(y => new
                {
                    Id = y.Id,
                    Name = y.Name,
                    Contact = y.Contact,
                    Description = y.Description,
                    Email = y.Email,
                    Nit = y.Nit,
                    StatusId = y.StatusId
                })
                .ToList()
                .Select(y => new CompanyInfo
                {
                    Id = y.Id,
                    Name = y.Name,
                    Contact = y.Contact,
                    Description = y.Description,
                    Email = y.Email,
                    Nit = y.Nit,
                    StatusId = y.StatusId
                })
                .OrderBy(x => x.Name)
                .ToList();

            return CompanyList;
        }

        /// <summary>
        /// Combines status, project and type conditions with the text match and hands them to the
        /// expression-based ListSearch.
        /// </summary>
        public List<CompanyInfo> ListSearch(string filter, ref int min, int max, bool onlyActive, RenlazaType type, int? projectId = null)
        {
            Expression<Func<CompanyInfo, bool>> expression = GeneralClause(onlyActive, type, projectId);

            return ListSearch(expression.And(WhereClause(filter)), ref min, max);
        }

        /// <summary>
        /// Same filter as the paged form above, but the result comes from List.
        /// </summary>
        public List<CompanyInfo> ListSearch(string filter, bool onlyActive, RenlazaType type, int? projectId = null)
        {
            Expression<Func<CompanyInfo, bool>> expression = GeneralClause(onlyActive, type, projectId);

            return List(expression.And(WhereClause(filter)));
        }

        /// <summary>
        /// Text match only, with no status, project or type condition.
        /// </summary>
        public List<CompanyInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        /// <summary>
        /// projectId is a plain int here, so the project condition is always applied along with
        /// type and status.
        /// </summary>
        public List<CompanyInfo> Search(string filter, bool onlyActive, RenlazaType type, int projectId)
        {
            Expression<Func<CompanyInfo, bool>> expression = GeneralClause(onlyActive, type, projectId);

            return List(expression.And(WhereClause(filter)));
        }

        /// <summary>
        /// Uses the project-array overload of GeneralClause and passes pageinfo and false to the
        /// inherited three-argument List rather than this class's List override.
        /// </summary>
        public List<CompanyInfo> SearchbyProjects(string filter, bool onlyActive, RenlazaType type, int[] projectIds, PageInfo pageinfo = null)
        {
            Expression<Func<CompanyInfo, bool>> expression = GeneralClause(onlyActive, type, projectIds);

            return List(expression.And(WhereClause(filter)), pageinfo, false);
        }

        /// <summary>
        /// No text condition: returns every company linked to the project with the given type,
        /// subject to onlyActive.
        /// </summary>
        public List<CompanyInfo> ListbyProject(int projectId, bool onlyActive, RenlazaType type)
        {
            Expression<Func<CompanyInfo, bool>> expression = GeneralClause(onlyActive, type, projectId);

            return List(expression);
        }

        /// <summary>
        /// Multi-project counterpart of ListbyProject, passing pageinfo on to the inherited List
        /// overload.
        /// </summary>
        public List<CompanyInfo> ListbyProjects(int[] projectIds, bool onlyActive, RenlazaType type, PageInfo pageinfo = null)
        {
            Expression<Func<CompanyInfo, bool>> expression = GeneralClause(onlyActive, type, projectIds);

            return List(expression, pageinfo, false);
        }

        /// <summary>
        /// Lists companies matching the text that are not yet linked to projectId under type; no
        /// status condition is applied here.
        /// </summary>
        public List<CompanyInfo> SearchnoProject(string filter, RenlazaType type, int projectId)
        {
            // The negated subquery excludes any company with a ProjectCompanies row for this
            // project and type, while links under other types or projects do not exclude it.
            Expression<Func<CompanyInfo, bool>> exclude = x => !context.ProjectCompanies.Where(s => s.ProjectId == projectId && s.TypeId == (int)type).Select(s => s.CompanyId).Contains(x.Id);

            return List(WhereClause(filter).And(exclude));
        }

        /// <summary>
        /// Keeps only companies linked to userId through UserCompanies, on top of the status,
        /// project and type conditions.
        /// </summary>
        public List<CompanyInfo> ListbyUser(int userId, bool onlyActive, RenlazaType type, int? projectId = null)
        {
            Expression<Func<CompanyInfo, bool>> expression = x => context.UserCompanies.Where(s => s.UserId == userId).Select(s => s.CompanyId).Contains(x.Id);

            return List(GeneralClause(onlyActive, type, projectId).And(expression));
        }

        /// <summary>
        /// Text search within the project and type that leaves out companies already linked to
        /// userId; onlyActive defaults to false, so inactive companies are included unless asked
        /// otherwise.
        /// </summary>
        public List<CompanyInfo> SearchnoUser(string filter, RenlazaType type, int projectId, int userId, bool onlyActive = false)
        {
            Expression<Func<CompanyInfo, bool>> exclude = x => !context.UserCompanies.Where(s => s.UserId == userId).Select(s => s.CompanyId).Contains(x.Id);

            return List(GeneralClause(onlyActive, type, projectId).And(WhereClause(filter)).And(exclude));
        }

        /// <summary>
        /// Same filter as SearchnoUser with the user condition reversed: only companies already
        /// linked to userId are returned.
        /// </summary>
        public List<CompanyInfo> SearchbyUser(string filter, RenlazaType type, int projectId, int userId, bool onlyActive = false)
        {
            Expression<Func<CompanyInfo, bool>> include = x => context.UserCompanies.Where(s => s.UserId == userId).Select(s => s.CompanyId).Contains(x.Id);

            return List(GeneralClause(onlyActive, type, projectId).And(WhereClause(filter)).And(include));
        }
    }
}
