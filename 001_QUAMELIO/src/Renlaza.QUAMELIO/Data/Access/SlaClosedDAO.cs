/*
 * Reads SlaClosedInfo records. The filter overload builds a query over SlaCloseds and hands it to
 * the query overload, which loads six columns and rebuilds the entities. Results are then sorted
 * by Name.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class SlaClosedDAO : SlaDAO<SlaClosedInfo>
    {
        public SlaClosedDAO(QUAMELIOContext context) : base(context)
        {
        }

        public override List<SlaClosedInfo> List(System.Linq.Expressions.Expression<System.Func<SlaClosedInfo, bool>> filter = null)
        {
            // A null filter becomes one that matches every row, so the call lists the whole set.
            if (filter == null)
                filter = x => true;

            // The sort by Name runs in memory on the rows already loaded, not inside the database
            // query.
            return List(context.SlaCloseds.Where(filter)).OrderBy(x => x.Name).ToList();
        }

        public override List<SlaClosedInfo> List(IQueryable<SlaClosedInfo> query)
        {
            // Projecting to an anonymous type first makes the query fetch only these six columns.
            // The second Select runs after ToList and builds the entity objects in memory, so any
            // other properties keep their default values.
            var resutl = query.Select(y => new
            {
                y.Id,
                y.Name,
                y.Description,
                y.StateId,
                y.StateName,
                y.StringStatusColor
            }).ToList().Select(y => new SlaClosedInfo()
            {
                Id = y.Id,
                Name = y.Name,
                Description = y.Description,
                StateId = y.StateId,
                StateName = y.StateName,
                StringStatusColor = y.StringStatusColor
            });

            return resutl.ToList();
        }
    }
}
