/*
 * Loads one user by identifier and fills in readable descriptions for the codes it refers to. A
 * single query starts from the user row and adds one lookup at a time: catalog values for city,
 * country, building, job, floor, site, company and both department fields, and the user table
 * again for the chief's name. Each step re-projects everything gathered so far and adds one
 * description. The query runs once when it is materialized, and the first resulting row is copied
 * into a new UserInfo. When no user matches, the result is null.
 */
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos de la capa ASMS
    /// </summary>
    public partial class UserDAO : BaseDAO<UserInfo, Context.BaseContext>
    {
        /// <summary>
        /// Retorna un objeto completamente definido, con las relaciones de atributos completas
        /// </summary>
        /// <param name="id">Identificador del usuario</param>
        /// <returns>Entidad usuario con los campos completos y la descripción de los valores</returns>
        [ExceptionCallHandler]
        public virtual UserInfo GetCompleteObject(int id)
        {
            // The id filter comes before any join, so the rest of the query only expands rows for
            // that one user. A group join followed by DefaultIfEmpty acts as a left outer join, so
            // a user whose CityId has no catalog row still yields a row, with a null description.
            // For example, CityId 5 with no catalog entry 5 gives CityDescription null rather than
            // an empty result.
            var result = from x in this.context.Users
                     .Where(x => x.Id == id)
                     join y in context.CatalogValues on x.CityId equals y.Id into res
                     from y in res.DefaultIfEmpty()
                     select new
                     {
                         // The whole user row travels as x through every continuation so later
                         // steps can read its foreign-key columns, such as CountryId or ChiefId.
                         x,
                         CityDescription = y.Value
                     }
                    into z
                    from m in context.CatalogValues.Where(m => m.Id == z.x.CountryId).DefaultIfEmpty()
                    select new
                    {
                        // Each "into z" starts a new range over the previous projection. The next
                        // from clause, with Where plus DefaultIfEmpty, is the same left-join
                        // pattern written without join syntax.
                        z.x,
                        z.CityDescription,
                        CountryDescription = m.Value
                    }
                    into z
                    from m in context.CatalogValues.Where(m => m.Id == z.x.BuildingId).DefaultIfEmpty()
                    select new
                    {
                        // DocumentTypeDescription is not read from any table. It is a constant
                        // placed in the projection and carried unchanged to the result.
                        z.x,
                        z.CityDescription,
                        z.CountryDescription,
                        DocumentTypeDescription = "",
                        BuildingDescription = m.Value
                    }
                    into z
                    from m in context.Users.Where(m => m.Id == z.x.ChiefId).DefaultIfEmpty()
                    select new
                    {
                        // This lookup goes back to the user table rather than the catalog. It
                        // matches ChiefId against another user's Id and takes that user's Name.
                        z.x,
                        z.CityDescription,
                        z.CountryDescription,
                        z.BuildingDescription,
                        z.DocumentTypeDescription,
                        ChiefName = m.Name
                    }

                    into z
                    from m in context.CatalogValues.Where(m => m.Id == z.x.JobId).DefaultIfEmpty()
                    select new
                    {
                        // The description matched through JobId is stored under the name
                        // ChargeDescription, and the final mapping keeps that pairing.
                        z.x,
                        z.CityDescription,
                        z.CountryDescription,
                        z.BuildingDescription,
                        z.DocumentTypeDescription,
                        z.ChiefName,
                        ChargeDescription = m.Value
                    }
                    into z
                    from m in context.CatalogValues.Where(m => m.Id == z.x.FloorId).DefaultIfEmpty()
                    select new
                    {
                        // Every later step must list all earlier fields again, because each
                        // anonymous type is fixed. A field left out here would be lost for the
                        // remaining steps and for the final mapping.
                        z.x,
                        z.CityDescription,
                        z.CountryDescription,
                        z.BuildingDescription,
                        z.DocumentTypeDescription,
                        z.ChiefName,
                        z.ChargeDescription,
                        FloorDescription = m.Value
                    }
                    into z
                    from m in context.CatalogValues.Where(m => m.Id == z.x.SiteId).DefaultIfEmpty()
                    select new
                    {
                        // If the catalog held more than one row with the same Id, this and every
                        // other lookup would multiply the rows. The final FirstOrDefault then
                        // keeps only the first of them.
                        z.x,
                        z.CityDescription,
                        z.CountryDescription,
                        z.BuildingDescription,
                        z.DocumentTypeDescription,
                        z.ChiefName,
                        z.ChargeDescription,
                        z.FloorDescription,
                        SiteDescription = m.Value
                    }
                    into z
                    from m in context.CatalogValues.Where(m => m.Id == z.x.CompanyId).DefaultIfEmpty()
                    select new
                    {
                        // Company follows the same pattern: an id with no catalog row leaves
                        // CompanyDescription null without dropping the user.
                        z.x,
                        z.CityDescription,
                        z.CountryDescription,
                        z.BuildingDescription,
                        z.DocumentTypeDescription,
                        z.ChiefName,
                        z.ChargeDescription,
                        z.FloorDescription,
                        z.SiteDescription,
                        CompanyDescription = m.Value
                    }
                     into z
                     from m in context.CatalogValues.Where(m => m.Id == z.x.DepartmentCode).DefaultIfEmpty()
                     select new
                     {
                         // DepartmentCode and DepartmentNumber are both matched against the
                         // catalog Id column, so each yields its own description from the same
                         // table.
                         z.x,
                         z.CityDescription,
                         z.CountryDescription,
                         z.BuildingDescription,
                         z.DocumentTypeDescription,
                         z.ChiefName,
                         z.ChargeDescription,
                         z.FloorDescription,
                         z.SiteDescription,
                         z.CompanyDescription,
                         DepartmentDescription = m.Value
                     }
                    into z
                    from m in context.CatalogValues.Where(m => m.Id == z.x.DepartmentNumber).DefaultIfEmpty()
                    select new
                    {
                        // The last projection holds the user row and every collected description,
                        // and it is the shape the in-memory mapping below reads from.
                        z.x,
                        z.CityDescription,
                        z.CountryDescription,
                        z.BuildingDescription,
                        z.DocumentTypeDescription,
                        z.ChiefName,
                        z.ChargeDescription,
                        z.FloorDescription,
                        z.SiteDescription,
                        z.CompanyDescription,
                        z.DepartmentDescription,
                        NumberDepartmentDescription = m.Value
                    };

            // ToList sends the composed query to the data source and brings the rows into memory.
            // The Select then runs as ordinary code that builds a fresh UserInfo, so the returned
            // object is separate from the queried entity and only the listed properties are
            // copied. FirstOrDefault returns null when no user has the given id.
            return result.ToList().Select(
                z => new UserInfo()
                {
                    Id = z.x.Id,
                    Name = z.x.Name,
                    UserName = z.x.UserName,
                    IsActive = z.x.IsActive,
                    Email = z.x.Email,
                    DocumentNumber = z.x.DocumentNumber,
                    Phone1 = z.x.Phone1,
                    Phone2 = z.x.Phone2,
                    Phone3 = z.x.Phone3,
                    Address1 = z.x.Address1,
                    Address2 = z.x.Address2,
                    Address3 = z.x.Address3,
                    Ext = z.x.Ext,
                    Fax = z.x.Fax,
                    Mobil = z.x.Mobil,
                    BirthDate = z.x.BirthDate,
                    CityId = z.x.CityId,
                    CityDescription = z.CityDescription,
                    CountryId = z.x.CountryId,
                    CountryDescription = z.CountryDescription,
                    BuildingId = z.x.BuildingId,
                    BuildingDescription = z.BuildingDescription,
                    DocumentType = z.x.DocumentType,
                    DocumentTypeDescription = z.DocumentTypeDescription,
                    ChiefId = z.x.ChiefId,
                    ChiefName = z.ChiefName,
                    JobId = z.x.JobId,
                    ChargeDescription = z.ChargeDescription,
                    FloorId = z.x.FloorId,
                    FloorDescription = z.FloorDescription,
                    SiteId = z.x.SiteId,
                    SiteDescription = z.SiteDescription,
                    CompanyId = z.x.CompanyId,
                    CompanyDescription = z.CompanyDescription,
                    DepartmentCode = z.x.DepartmentCode,
                    DepartmentDescription = z.DepartmentDescription,
                    DepartmentNumber = z.x.DepartmentNumber,
                    NumberDepartmentDescription = z.NumberDepartmentDescription,
                    CultureName = z.x.CultureName,
                    Picture = z.x.Picture,
                    ProviderId = z.x.ProviderId,
                    TimeZone = z.x.TimeZone,
                    Comments = z.x.Comments,
                }).FirstOrDefault();
        }
        
    }
}
