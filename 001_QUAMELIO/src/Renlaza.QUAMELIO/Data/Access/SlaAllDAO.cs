/*
 * Lists SLA summary records from the context's SlaAlls set, optionally filtered, and sorts them by
 * name. The query projection is run first, and SlaAllInfo objects are then built from the loaded
 * rows in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;

namespace Renlaza.QUAMELIO.Data.Access
{
	public class SlaAllDAO : SlaDAO<SlaAllInfo>
	{
		/// <summary>
		/// Constructor de la clase que recibe como parámetro el contexto
		/// </summary>
		public SlaAllDAO(QUAMELIOContext context) : base(context)
		{
		}

		public override List<SlaAllInfo> List(System.Linq.Expressions.Expression<Func<SlaAllInfo, bool>> filter = null)
		{
			// A null filter is replaced by one that matches every row.
			if (filter == null)
				filter = x => true;
			// The ordering by name is applied after the rows are loaded, so it runs in memory.
			return List(context.SlaAlls.Where(filter)).OrderBy(x => x.Name).ToList();
		}



		public override List<SlaAllInfo> List(IQueryable<SlaAllInfo> query)
		{
			// The anonymous projection limits the database query to these six columns, and ToList
			// executes it.
			var data = query.Select(y => new
			{
				y.Id,
				y.Name,
				y.Description,
				y.StateId,
				y.StateName,
				y.StringStatusColor
			}).ToList();


			// These objects are created with new after loading, so the context does not track
			// them.
			return data.Select(y => new SlaAllInfo()
				{
					Id = y.Id,
					Name = y.Name,
					Description = y.Description,
					StateId = y.StateId,
					StateName = y.StateName,
					StringStatusColor = y.StringStatusColor
				}
			).ToList();
		}
	}
}
