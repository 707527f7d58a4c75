using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
	public partial class UserDAO : BaseDAO<UserInfo, BaseContext>
	{
		/// <summary>
        /// Devuelve una expresion booleana para filtrar con un texto de entrada
        /// </summary>
        /// <param name="text">Texto a filtrar</param>
        /// <returns>Expresion Where para filtrar usuarios</returns>
        public Expression<Func<UserInfo, bool>> WhereClause(string text)
        {
            // Trim throws on a null text, so callers must pass a string. The trimmed, upper-cased
            // value is captured by the lambda and sent as a query parameter.
            text = text.Trim().ToUpper();
            // Both sides are upper-cased, so the match ignores case. Inside the expression,
            // ToUpper and Contains run in the database, not in memory.
            return x => x.Name.ToUpper().Contains(text) || x.UserName.ToUpper().Contains(text) || x.Email.ToUpper().Contains(text);
        }

		/// <summary>
		/// Permite obtener una lista de usuarios.
		/// </summary>
		/// <param name="filter">Filtro para la consulta de entidades</param>
		/// <returns>Lista de usuarios.</returns>
		[ExceptionCallHandler(PolicyType.Repository)]
		public override List<UserInfo> List(Expression<Func<UserInfo, bool>> filter = null)
		{
			// A null filter becomes an always-true predicate, so the query below never needs a
			// null check and returns every user.
			if (filter == null)
				filter = x => true;

			// Entity Framework cannot build a mapped entity type inside a LINQ to Entities
			// projection. So only these columns are read into an anonymous type, and the first
			// ToList materializes them before UserInfo is built in memory. The resulting objects
			// are not tracked by the context, and unselected properties keep their defaults.
			// Sorting by Name happens in memory after loading.
			return context.Users.Where(filter)
				.Select(x => new
				{
					x.Id,
					x.Name,
					x.UserName,
					x.IsActive,
					x.Email,
					x.ProviderId
				}).ToList()
				.Select(x => new UserInfo
				{
					Id = x.Id,
					Name = x.Name,
					UserName = x.UserName,
					IsActive = x.IsActive,
					Email = x.Email,
					ProviderId = x.ProviderId
				})
				.OrderBy(x => x.Name).ToList();
		}

		/// <summary>
		/// Obtiene una lista de usuarios de ASMS
		/// </summary>
        /// <param name="min">Mínimo de elementos a obtener.</param>
        /// <param name="max">Máximo de elementos a obtener.</param>
        /// <param name="filter">Filtro para definir qué tipo de elementos se obtendrán.</param>
		public virtual List<UserInfo> ListSearch(Expression<Func<UserInfo, bool>> filter, ref int min, int max)
        {
			// max is an end position, not a page size. With min = 20 and max = 30, 20 rows are
			// skipped and 10 are taken.
			int take = max - min;

			// Se determina si el filtro está vacío, en dado caso toma todos los elementos por medio de un queryable sin filtro.
			if (filter == null)
			{
				filter = x => true;
			}

			// Entity Framework requires OrderBy before Skip, so the sort must stay ahead of
			// paging. Unlike List, this projection leaves ProviderId unset on the returned users.
			List<UserInfo> ret = context.Users.Where(filter)
				.Select(x => new
				{
					x.Id,
					x.Name,
					x.UserName,
					x.IsActive,
					x.Email
				})
				.OrderBy(x => x.Name)
				.Skip(min).Take(take) // Obtiene los elementos tomando en cuenta el mínimo y dejando un total igual a el máximo ingresado.
				.ToList()
				.Select(x => new UserInfo
				{
					Id = x.Id,
					Name = x.Name,
					UserName = x.UserName,
					IsActive = x.IsActive,
					Email = x.Email
				}).ToList();

			// On return, min no longer holds the start position; it holds the total count of rows
			// matching the filter. This count is a second query, so it can differ from the page if
			// rows change between the two.
			min = context.Users.Where(filter).Count();

			return ret;
        }

		/// <summary>
		/// Permite obtener una lista de usuarios.
		/// </summary>
		/// <param name="filter">Texto para filtrar</param>
		/// <param name="onlyActive">Determina si solo se traeran registros activos.</param>
		/// <param name="type">Tipo de entidad</param>
		/// <returns>Lista de usuarios.</returns>
		public List<UserInfo> Search(string filter, bool onlyActive, RenlazaType? type = null)
		{
			// The cast picks the GeneralClause overload taking int?, since a bare null would also
			// fit the overload taking int[]. The text goes through WhereClause, so it is matched
			// as a plain substring, unlike ListSearch, which uses ParsedClause.
			return this.List(this.GeneralClause(onlyActive, type, (int?)null).And(this.WhereClause(filter)));
		}

		/// <summary>
		/// Devuelve los usuarios filtrados por nombre, limitados al rango definido
		/// </summary>
		/// <param name="filter">Parámetro de filtrado</param>
		/// <param name="min">Mínimo de elementos a obtener.</param>
		/// <param name="max">Máximo de elementos a obtener.</param>
		/// <param name="onlyActive">Determina si solo se traeran registros activos.</param>
		/// <param name="type">Tipo de entidad</param>
		/// <param name="projectId">Id del proyecto</param>
		/// <returns>Devuelve la lista de usuarios</returns>
		public List<UserInfo> ListSearch(string filter, ref int min, int max, bool onlyActive, RenlazaType type, int? projectId = null)
		{
			// min is passed through by ref. After the call it carries the total count of matches,
			// not the start position.
			return this.ListSearch(this.GeneralClause(onlyActive, type, projectId).And(this.ParsedClause(filter)), ref min, max);
		}

		/// <summary>
		/// Devuelve la lista de usuarios para los proyectos por medio de un criterio de filtrado
		/// </summary>
		/// <param name="filter">Expresión de filtrado</param>
		/// <param name="projectId">Proyecto Id</param>
		/// <param name="onlyActive">Filtre por usuarios activos</param>
		/// <param name="type">Tipo de entidad</param>
		/// <returns>Devuelve la lista de usuarios</returns>
		public List<UserInfo> ListSearch(string filter, int projectId, bool onlyActive, RenlazaType type)
        {
			return this.List(this.GeneralClause(onlyActive, type, projectId).And(this.ParsedClause(filter)));
		}
	
		/// <summary>
		/// Devuelve la lista de usuarios para los proyectos por medio de un criterio de filtrado
		/// </summary>
		/// <param name="filter">Expresión de filtrado</param>
		/// <param name="onlyActive">Filtre por usuarios activos</param>
		/// <returns>Devuelve la lista de usuarios</returns>
		public List<UserInfo> ListSearch(string filter, bool onlyActive)
		{
			// No entity type is passed, so GeneralClause receives null for it.
			return this.List(this.GeneralClause(onlyActive, null, (int?)null).And(this.WhereClause(filter)));
		}

		/// <summary>
		/// Permite obtener una lista de usuarios.
		/// </summary>
		/// <param name="onlyActive">Determina si solo se traeran registros activos.</param>
		/// <param name="type">Tipo de usuario de tercero a filtrar.</param>
		/// <returns>Lista de usuarios.</returns>
		public List<UserInfo> List(bool onlyActive, RenlazaType type)
		{
			return this.List(this.GeneralClause(onlyActive, type, (int?)null));
		}

		/// <summary>
		/// Permite obtener una lista de usuarios que pertenecen a un proyecto.
		/// </summary>
		/// <param name="projectId">Identificador del proyecto al que deben pertencer los usuarios.</param>
		/// <param name="onlyActive">Determina si solo se traeran registros activos.</param>
		/// <param name="type">Tipo de entidad</param>
		/// <returns>Lista de usuarios.</returns>
		public List<UserInfo> ListbyProject(int projectId, bool onlyActive, RenlazaType type)
        {
			return this.List(this.GeneralClause(onlyActive, type, projectId));
        }

		/// <summary>
		/// Permite obtener una lista de usuarios que su perfil en el proyecto sea el ingresado.
		/// </summary>
		/// <param name="projectId">Identificador del proyecto al que deben pertencer los usuarios.</param>
		/// <param name="profileId">Identificador del perfil que debe tener en el proyecto.</param>
		/// <param name="type">Tipo de entidad</param>
		/// <returns>Lista de usuarios.</returns>
		public List<UserInfo> ListbyProfile(int projectId, int profileId, RenlazaType type)
        {
            // Because the subquery refers to context.ProjectUsers, it is translated into the same
            // database query and not run separately. Membership is the only condition, and no
            // active-state filter is applied.
            Expression<Func<UserInfo, bool>> filter = x => context.ProjectUsers
                .Where(s => s.ProjectId == projectId && s.Type == type && s.ProfileId == profileId).Select(s => s.UserId).Contains(x.Id);
            return this.List(filter);
        }

		/// <summary>
		/// Permite obtener una lista de usuarios.
		/// </summary>
		/// <param name="projectIds">Identificadores de los proyectos al que deben pertencer los usuarios.</param>
		/// <param name="onlyActive">Determina si solo se traeran registros activos.</param>
		/// <param name="pageinfo">Informaci&oacute;n de paginaci&oacute;n del servicio</param>
		/// <returns>Lista de usuarios.</returns>
		public List<UserInfo> ListbyProjects(int[] projectIds, bool onlyActive, RenlazaType type, PageInfo pageinfo = null)
        {
			return List(this.GeneralClause(onlyActive, type, projectIds), pageinfo, false);
        }

		/// <summary>
		/// Permite obtener una lista de usuarios que pertenecen a un projecto con un filtro.
		/// </summary>
		/// <param name="filter">Texto para filtrar</param>
		/// <param name="projectId">Identificador del proyecto al que deben pertencer los usuarios.</param>
		/// <param name="onlyActive">Determina si solo se traeran registros activos.</param>
		/// <param name="type">Tipo de entidad</param>
		/// <returns>Lista de usuarios.</returns>
		public List<UserInfo> SearchbyProject(string filter, int projectId, bool onlyActive, RenlazaType type)
		{
			return this.List(this.GeneralClause(onlyActive, type, projectId).And(this.WhereClause(filter)));
		}

		/// <summary>
		/// Permite obtener una lista de usuarios que pertenecen a un projecto con un filtro.
		/// </summary>
		/// <param name="filter">Texto para filtrar</param>
		/// <param name="projectIds">Identificadores de los proyectos al que deben pertencer los usuarios.</param>
		/// <param name="onlyActive">Determina si solo se traeran registros activos.</param>
		/// <param name="pageinfo">Informaci&oacute;n de paginaci&oacute;n del servicio</param>
		/// <returns>Lista de usuarios.</returns>
		public List<UserInfo> SearchbyProjects(string filter, int[] projectIds, bool onlyActive, RenlazaType type, PageInfo pageinfo = null)
		{
			return this.List(this.GeneralClause(onlyActive, type, projectIds).And(this.WhereClause(filter)), pageinfo, false);
		}

		/// <summary>
		/// Permite obtener una lista de usuarios que No pertenecen a un projecto con un filtro.
		/// </summary>
		/// <param name="filter">Texto para filtrar</param>
		/// <param name="projectId">Identificador del proyecto al que no deben pertenecer los usuarios.</param>
		/// <param name="type">Tipo de entidad</param>
		/// <returns>Lista de usuarios.</returns>
		public List<UserInfo> SearchnoProject(string filter, int projectId, RenlazaType type)
		{
			// The negated Contains excludes users linked to this project with the given type. A
			// user linked to the same project only under another type is still returned. No
			// active-state filter is applied.
			Expression<Func<UserInfo, bool>> filterAux = x => context.ProjectUsers.Where(s => s.ProjectId == projectId && s.Type == type).Select(s => s.UserId).Contains(x.Id) == false;
			return this.List(filterAux.And(this.WhereClause(filter)));
		}
	}
}
