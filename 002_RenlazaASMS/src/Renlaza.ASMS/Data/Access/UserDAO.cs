/*
 * Looks up one user by exact user name and fills in readable descriptions for the user's coded
 * fields. Most descriptions come from the catalog values table; the chief's name comes from the
 * users table itself. Each field is added through a chain of left joins, and each join carries the
 * descriptions gathered so far forward in a larger anonymous object. The database query runs at
 * ToList. The rows are then copied in memory into new UserInfo objects, and the first one, or
 * null, is returned. The method is virtual and marked with the data access exception handling
 * attribute.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Proporciona funcionalidades de acceso a datos sobre usuarios
    /// </summary>
    public partial class UserDAO : BaseDAO<UserInfo, BaseContext>
    {
        /// <summary>
        /// Obtiene los datos básicos de un usuario basado en el nombre de usuario
        /// </summary>
        /// <param name="userName">Nombre del usuario</param>
        /// <returns>Entidad de usuario</returns>
        [ExceptionCallHandler(PolicyType.DataAccess)]
        public virtual UserInfo GetbyUserName(string userName)
        {
            // Each GroupJoin and SelectMany pair is a left join. GroupJoin collects the catalog
            // rows whose Id equals the user's field. DefaultIfEmpty keeps the user row even when
            // nothing matches, so a missing catalog entry does not drop the user. JobId fills
            // ChargeDescription, DepartmentNumber fills NumberDepartmentDescription, and ChiefId
            // joins back to Users to take the chief's Name. DocumentType is matched against the
            // catalog Id turned into text, so a DocumentType of "5" matches catalog Id 5. If
            // several users share the name, or a join matches several rows, more rows come back.
            var result = context.Users.Where(x => x.UserName == userName)

                          .GroupJoin(context.CatalogValues, x => x.CityId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                          .SelectMany(z => z.y.Select(m => new { z.x, CityDescription = m.Value }))

                          .GroupJoin(context.CatalogValues, x => x.x.CountryId, y => y.Id, (x, y) => new { x.x, x.CityDescription, y = y.DefaultIfEmpty() })
                          .SelectMany(z => z.y.Select(m => new { z.x, z.CityDescription, CountryDescription = m.Value }))

                          .GroupJoin(context.CatalogValues, x => x.x.BuildingId, y => y.Id, (x, y) => new { x.x, x.CityDescription, x.CountryDescription, y = y.DefaultIfEmpty() })
                          .SelectMany(z => z.y.Select(m => new { z.x, z.CityDescription, z.CountryDescription, BuildingDescription = m.Value }))

                          .GroupJoin(context.CatalogValues, x => x.x.DocumentType, y => y.Id.ToString(), (x, y) => new { x.x, x.CityDescription, x.CountryDescription, x.BuildingDescription, y = y.DefaultIfEmpty() })
                          .SelectMany(z => z.y.Select(m => new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, DocumentTypeDescription = m.Value }))

                          .GroupJoin(context.Users, x => x.x.ChiefId, y => y.Id, (x, y) => new { x.x, x.CityDescription, x.CountryDescription, x.BuildingDescription, x.DocumentTypeDescription, y = y.DefaultIfEmpty() })
                          .SelectMany(z => z.y.Select(m => new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, ChiefName = m.Name }))

                          .GroupJoin(context.CatalogValues, x => x.x.JobId, y => y.Id, (x, y) => new { x.x, x.CityDescription, x.CountryDescription, x.BuildingDescription, x.DocumentTypeDescription, x.ChiefName, y = y.DefaultIfEmpty() })
                          .SelectMany(z => z.y.Select(m => new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, ChargeDescription = m.Value }))

                          .GroupJoin(context.CatalogValues, x => x.x.FloorId, y => y.Id, (x, y) => new { x.x, x.CityDescription, x.CountryDescription, x.BuildingDescription, x.DocumentTypeDescription, x.ChiefName, x.ChargeDescription, y = y.DefaultIfEmpty() })
                          .SelectMany(z => z.y.Select(m => new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, z.ChargeDescription, FloorDescription = m.Value }))

                          .GroupJoin(context.CatalogValues, x => x.x.SiteId, y => y.Id, (x, y) => new { x.x, x.CityDescription, x.CountryDescription, x.BuildingDescription, x.DocumentTypeDescription, x.ChiefName, x.ChargeDescription, x.FloorDescription, y = y.DefaultIfEmpty() })
                          .SelectMany(z => z.y.Select(m => new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, z.ChargeDescription, z.FloorDescription, SiteDescription = m.Value }))

                          .GroupJoin(context.CatalogValues, x => x.x.CompanyId, y => y.Id, (x, y) => new { x.x, x.CityDescription, x.CountryDescription, x.BuildingDescription, x.DocumentTypeDescription, x.ChiefName, x.ChargeDescription, x.FloorDescription, x.SiteDescription, y = y.DefaultIfEmpty() })
                          .SelectMany(z => z.y.Select(m => new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, z.ChargeDescription, z.FloorDescription, z.SiteDescription, CompanyDescription = m.Value }))

                          .GroupJoin(context.CatalogValues, x => x.x.DepartmentCode, y => y.Id, (x, y) => new { x.x, x.CityDescription, x.CountryDescription, x.BuildingDescription, x.DocumentTypeDescription, x.ChiefName, x.ChargeDescription, x.FloorDescription, x.SiteDescription, x.CompanyDescription, y = y.DefaultIfEmpty() })
                          .SelectMany(z => z.y.Select(m => new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, z.ChargeDescription, z.FloorDescription, z.SiteDescription, z.CompanyDescription, DepartmentDescription = m.Value }))

                          .GroupJoin(context.CatalogValues, x => x.x.DepartmentNumber, y => y.Id, (x, y) => new { x.x, x.CityDescription, x.CountryDescription, x.BuildingDescription, x.DocumentTypeDescription, x.ChiefName, x.ChargeDescription, x.FloorDescription, x.SiteDescription, x.CompanyDescription, x.DepartmentDescription, y = y.DefaultIfEmpty() })
                          .SelectMany(z => z.y.Select(m => new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, z.ChargeDescription, z.FloorDescription, z.SiteDescription, z.CompanyDescription, z.DepartmentDescription, NumberDepartmentDescription = m.Value }))

                          .ToList()
                          .Select(z => new UserInfo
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
                              TimeZone = z.x.TimeZone,
                              Comments = z.x.Comments
                          }).FirstOrDefault();
            // Null when no user has the given user name, so callers must check before use. When
            // the query returns several rows, only the first is kept. There is no ordering, so
            // which row comes first is not fixed. The result is a newly built UserInfo holding
            // only the properties copied above. Any other property keeps its default value, and
            // edits to this object do not change the queried row object. To add a property, copy
            // it in the final projection. If it needs a description, also extend every later
            // anonymous type in the join chain so the value reaches the end.
            return result;
        }
    }
}
