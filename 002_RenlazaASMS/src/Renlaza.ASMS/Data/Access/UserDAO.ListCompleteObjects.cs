/*
 * Loads the users whose ids are in the given list and returns them as UserInfo objects that carry,
 * besides the user's own columns, readable descriptions for its referenced ids. The query
 * left-joins the user's city, country, building, job, floor, site, company, department code and
 * department number ids to CatalogValues and takes each match's Value. The user's ChiefId is
 * joined back to Users to take the chief's Name. The joined rows are loaded once with ToList and
 * then copied into new UserInfo instances in memory.
 */
using Renlaza.ASMS.Entities;
using Renlaza.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos para Usuario
    /// </summary>
    public partial class UserDAO : BaseDAO<UserInfo, Context.BaseContext>
    {
        #region Obtener usuario

        /// <summary>
		/// Retorna una lista de Objetos
		/// </summary>
		/// <returns>lista con los Objetos de Usuario</returns>
		public virtual List<UserInfo> ListCompleteObjects(List<int> ids)
        {
			// Each join with into and DefaultIfEmpty is a left outer join, so a user whose id has
			// no matching row is still returned, and only that description is left without a
			// value. Each select into z carries the earlier fields forward and adds one new field,
			// so the final shape holds the user plus all ten looked-up texts. For example, a user
			// with CityId 5 and ChiefId 9 gets the Value of catalog row 5 as CityDescription and
			// the Name of user 9 as ChiefName. The JobId lookup is stored as ChargeDescription.
			// DocumentTypeDescription is never looked up and is always set to an empty string.
			// Because ids is applied as a where filter, listing an id twice does not duplicate its
			// user. An empty list yields an empty result. The ToList before Select runs the joined
			// query first, so the UserInfo mapping happens on objects already in memory.
			return (from x in context.Users
					where ids.Contains(x.Id)
					join y in context.CatalogValues on x.CityId equals y.Id into cities
					from m in cities.DefaultIfEmpty()
					select new { x, CityDescription = m.Value } into z
					join y in context.CatalogValues on z.x.CountryId equals y.Id into country
					from m in country.DefaultIfEmpty()
					select new { z.x, z.CityDescription, CountryDescription = m.Value } into z
					join y in context.CatalogValues on z.x.BuildingId equals y.Id into building
					from m in building.DefaultIfEmpty()
					select new { z.x, z.CityDescription, z.CountryDescription, DocumentTypeDescription = "", BuildingDescription = m.Value } into z
					join y in context.Users on z.x.ChiefId equals y.Id into User
					from m in User.DefaultIfEmpty()
					select new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, ChiefName = m.Name } into z
					join y in context.CatalogValues on z.x.JobId equals y.Id into jobs
					from m in jobs.DefaultIfEmpty()
					select new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, ChargeDescription = m.Value } into z
					join y in context.CatalogValues on z.x.FloorId equals y.Id into floors
					from m in floors.DefaultIfEmpty()
					select new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, z.ChargeDescription, FloorDescription = m.Value } into z
					join y in context.CatalogValues on z.x.SiteId equals y.Id into site
					from m in site.DefaultIfEmpty()
					select new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, z.ChargeDescription, z.FloorDescription, SiteDescription = m.Value } into z
					join y in context.CatalogValues on z.x.CompanyId equals y.Id into company
					from m in company.DefaultIfEmpty()
					select new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, z.ChargeDescription, z.FloorDescription, z.SiteDescription, CompanyDescription = m.Value } into z
					join y in context.CatalogValues on z.x.DepartmentCode equals y.Id into department
					from m in department.DefaultIfEmpty()
					select new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, z.ChargeDescription, z.FloorDescription, z.SiteDescription, z.CompanyDescription, DepartmentDescription = m.Value } into z
					join y in context.CatalogValues on z.x.DepartmentNumber equals y.Id into numberdepartment
					from m in numberdepartment.DefaultIfEmpty()
					select new { z.x, z.CityDescription, z.CountryDescription, z.BuildingDescription, z.DocumentTypeDescription, z.ChiefName, z.ChargeDescription, z.FloorDescription, z.SiteDescription, z.CompanyDescription, z.DepartmentDescription, NumberDepartmentDescription = m.Value })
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

					}).ToList();

		}
		#endregion
	}
}
