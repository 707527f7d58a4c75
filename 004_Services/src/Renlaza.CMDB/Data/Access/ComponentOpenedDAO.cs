using Renlaza.ASMS.Data.Access;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.CMDB.Data.Access
{
	/// <summary>
	/// Clase de acceso a datos del acceso de los componentes abiertos
	/// </summary>
	public class ComponentOpenedDAO : BaseDAO<ComponentOpenedInfo, CMDBContext>
	{
		/// <summary>
		/// Constructor de la clase
		/// </summary>
		/// <param name="context">Contexto de la recarga de cmdb</param>
		public ComponentOpenedDAO(CMDBContext context) : base(context) { }

		/// <summary>
		/// Elimina el componente de un CI Abierto
		/// </summary>
		/// <param name="item">Componente a eliminar</param>
		[ExceptionCallHandler(PolicyType.BusinessPolicy)]
		public override void Delete(ComponentOpenedInfo item)
		{
			// Prefers the instance the context already tracks. Otherwise base.Delete would receive
			// a second object with the same key, which EF rejects when attaching.
			var entity = context.ComponentOpeneds.Local.FirstOrDefault(x => x.Id == item.Id);
			if (entity == null)
			{
				entity = item;
			}

			base.Delete(entity);
		}

		/// <summary>
		/// Elimina los componentes asociados a un CI Abierto
		/// </summary>
		/// <param name="ciId">Identificador del CI</param>
		[ExceptionCallHandler(PolicyType.BusinessPolicy)]
		public virtual void DeletebyCI(int ciId)
		{
			// Loads the matching components, removes them and saves at once. A CI with no
			// components deletes nothing.
			context.ComponentOpeneds.RemoveRange(context.ComponentOpeneds.Where(x => x.CIId == ciId));
			context.SaveChanges();
		}

		/// <summary>
		/// Obtiene la lista de componentes de un CI Abierto
		/// </summary>
		/// <param name="ciId">Identificador del CI</param>
		/// <returns>Lista de componentes</returns>
		public List<ComponentOpenedInfo> ListbyCI(int ciId)
		{
			return List(x => x.CIId == ciId); ;
		}

		/// <summary>
		/// Obtiene la lista de los componentes por filtros
		/// </summary>
		/// <param name="filter">Filtros de los componentes</param>
		/// <returns>Lista de los componentes</returns>
		public override List<ComponentOpenedInfo> List(System.Linq.Expressions.Expression<Func<ComponentOpenedInfo, bool>> filter = null)
		{
			// A null filter means all components.
			var query = filter == null ? context.ComponentOpeneds.AsQueryable() : context.ComponentOpeneds.Where(filter);

			// GroupJoin with DefaultIfEmpty makes a left join, so components with no catalog value
			// for CategoryId are kept with a null CategoryName.
			var grupo = query.GroupJoin(context.CatalogValues,
				comp => comp.CategoryId,
				cat => cat.Id,
				(a, c) => new { a, d = c.DefaultIfEmpty() });

			// The query runs at the first ToList, and ComponentOpenedInfo is built afterwards in
			// memory, because EF cannot construct an entity type inside a LINQ to Entities
			// projection.
			return grupo.SelectMany(z => z.d.Select((m =>
				new
				{
					n = z.a,
					CategoryName = m.Value
				}))).ToList().Select(y => new ComponentOpenedInfo()
				{
					Id = y.n.Id,
					Name = y.n.Name,
					Description = y.n.Description,
					CIId = y.n.CIId,
					CategoryId = y.n.CategoryId,
					CategoryName = y.CategoryName
				}).ToList();
		}
	}
}
