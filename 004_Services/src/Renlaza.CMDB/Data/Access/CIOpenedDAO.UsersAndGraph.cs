namespace Renlaza.CMDB.Data.Access
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Renlaza.ASMS.Entities;
	using Renlaza.CMDB.Entities;

	public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
	{

		#region base methods

		/// <summary>
		/// Lists the by user.
		/// </summary>
		/// <param name="userId">The user identifier.</param>
		/// <param name="projectId">The project identifier.</param>
		/// <returns>a lis of ciopened</returns>
		public List<CIOpenedInfo> ListbyUser(int userId, int projectId)
		{
			// Neither query runs here. Both are embedded as subqueries in the predicate below, so
			// the whole lookup runs as one database query.
			var projectCIs = this.context.ProjectCIOpeneds.Where(z => z.ProjectId == projectId)
										.Select(z => z.CIId);

			var userProjectsCIs = this.context.UserCIOpeneds.Where(f => f.UserId == userId)
										.Select(f => f.CiId);

			// A CI must be both in the project and assigned to the user. Being in only one of them
			// is not enough.
			return this.List(x => projectCIs.Contains(x.Id) && userProjectsCIs.Contains(x.Id));
		}

		/// <summary>
		/// Lists the by responsible.
		/// </summary>
		/// <param name="userId">The user identifier.</param>
		/// <param name="projectId">The project identifier.</param>
		/// <returns>a lis of ciopened</returns>
		public List<CIOpenedInfo> ListbyResponsible(int userId, int projectId)
		{
			var projectCIs = this.context.ProjectCIOpeneds.Where(z => z.ProjectId == projectId)
										.Select(z => z.CIId);

			return this.List(x => (x.ResponsibleId == userId) && (projectCIs.Contains(x.Id)));
		}

		/// <summary>
		/// List the relations used to the Graph
		/// </summary>
		/// <param name="ciIds">cis selected</param>
		/// <param name="relationTypeIds">relationTypeId selected</param>
		/// <returns>List of relations</returns>
		public List<CIRelationInfo> ListGraphRelations(int[] ciIds, int[] relationTypeIds)
		{
			// One database query runs per (ciId, relationTypeId) pair. For example, 4 CIs and 3
			// types give 12 queries.
			List<CIRelationInfo> relations = new List<CIRelationInfo>();
			foreach (int ciId in ciIds)
			{
				foreach (int relationTypeId in relationTypeIds)
				{
					// A negative relationTypeId asks for the reverse direction, meaning relations
					// where ciId is the child. For example, -3 matches stored TypeId 3 with
					// ChildId == ciId and is returned with TypeId -3. CodIni is always ParentId
					// and CodFin is always ChildId. If the caller requests both 3 and -3, a
					// relation between two selected CIs is added once for each sign.
					if (relationTypeId < 0)
					{
						relations.AddRange(
						this.context.CISelfOpeneds.Where(x => x.ChildId == ciId && x.TypeId == -relationTypeId).ToList()
																	.Select(x => new CIRelationInfo()
																	{
																		TypeId = -x.TypeId.Value,
																		CodIni = x.ParentId,
																		CodFin = x.ChildId
																	}).ToList());
					}
					else
					{
						relations.AddRange(
						this.context.CISelfOpeneds.Where(x => x.ParentId == ciId && x.TypeId == relationTypeId).ToList()
																		.Select(x => new CIRelationInfo()
																		{
																			TypeId = x.TypeId.Value,
																			CodIni = x.ParentId,
																			CodFin = x.ChildId
																		}).ToList());
					}
				}
			}

			return relations;
		}

		#endregion

		/// <summary>
		/// Reads CIOpeneds directly rather than through List, so no Name ordering applies. When
		/// several CIs share the type and name, the row returned is not fixed. Null is returned if
		/// none match.
		/// </summary>
		public CIInfo GetbyName(RenlazaType type, string name)
		{
			return this.context.CIOpeneds.FirstOrDefault(x => x.Type == type && x.Name == name);
		}


	}
}
