/*
 * Turns a query of opened CI records into CIOpenedInfo rows that also carry display fields: the
 * status name and colour, the responsible user's name, the impact value, and the category name and
 * image. The joining runs on the query side, and the first ToList materializes the rows. The final
 * projection then builds new CIOpenedInfo objects in memory.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.CMDB.Data.Access
{
	public partial class CIOpenedDAO : CIDAO<Renlaza.CMDB.Entities.CIOpenedInfo>
	{
		public override List<Renlaza.CMDB.Entities.CIOpenedInfo> List(IQueryable<Renlaza.CMDB.Entities.CIOpenedInfo> query)
		{
			// The status, user and Models joins are inner joins, so a record with no matching row
			// in any of them is dropped.
			return (from x in query
				join y in base.context.Status on x.StateId equals y.Id
				select new 
				{
					x = x, 
					CurrentStatusName = y.Name, 
					BackgroundCurrentStatus = y.BackgroundColorRgb
				} into z
				join u in base.context.Users on z.x.ResponsibleId equals u.Id
				select new 
				{
					x = z, 
					ResponsibleName = u.Name
				} into a
				join b in base.context.CatalogValues on a.x.x.ImpactId equals b.Id into c
				select new 
				{
					// The group join followed by DefaultIfEmpty and SelectMany works as a left
					// join, so a record with no impact value is kept.
					a = a, 
					c = c.DefaultIfEmpty()
				}).SelectMany(z => z.c.Select(m => new 
			{
				n = z.a, 
				ImpactName = m.Value
			})).Select(z => new 
			{
				Id = z.n.x.x.Id, 
				Name = z.n.x.x.Name, 
				Description = z.n.x.x.Description, 
				CurrentStatusId = z.n.x.x.StateId, 
				CategoryId = z.n.x.x.CategoryId, 
				Type = z.n.x.x.Type, 
				CurrentStatusName = z.n.x.CurrentStatusName, 
				BackgroundCurrentStatus = z.n.x.BackgroundCurrentStatus, 
				ResponsibleName = z.n.ResponsibleName, 
				ImpactName = z.ImpactName
			}).Join(base.context.Models, x => x.CategoryId, y => y.Id, (x, y) => new 
			{
				x = x, 
				CategoryName = y.Name, 
				CategoryImage = y.Script
			}).ToList().Select(z => new Renlaza.CMDB.Entities.CIOpenedInfo
			{
				Id = z.x.Id, 
				Name = z.x.Name, 
				Description = z.x.Description, 
				StateId = z.x.CurrentStatusId, 
				CategoryId = z.x.CategoryId, 
				Type = z.x.Type, 
				StateName = z.x.CurrentStatusName, 
				StringStatusColor = z.x.BackgroundCurrentStatus, 
				CategoryName = z.CategoryName, 
				CategoryImage = z.CategoryImage, 
				ResponsibleName = z.x.ResponsibleName, 
				ImpactName = z.x.ImpactName
			}).ToList();
		}
	}
}
