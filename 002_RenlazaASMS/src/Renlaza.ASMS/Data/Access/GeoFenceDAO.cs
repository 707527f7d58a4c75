/*
 * Data access for geofences that returns lists sorted by Name and offers a case-insensitive text
 * search over Name and Description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    public class GeoFenceDAO : BaseDAO<GeoFenceInfo, BaseContext>
    {

        public GeoFenceDAO(BaseContext context)
               : base(context)
        { }

        public void Delete(int id)
        {
            Delete(new GeoFenceInfo()
            {
                Id = id
            });
        }

        public override List<GeoFenceInfo> List(System.Linq.Expressions.Expression<Func<GeoFenceInfo, bool>> filter = null)
        {
            // Sorting happens in memory, after the base method has built its list.
            return base.List(filter).OrderBy((x) => x.Name).ToList();
        }

        public List<GeoFenceInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        private System.Linq.Expressions.Expression<Func<GeoFenceInfo, bool>> WhereClause(string text)
        {
            // A null filter throws here. For example, "  gate " becomes "GATE", which matches a
            // Name of "Main Gate" because that Name is upper-cased too.
            text = text.Trim().ToUpper();

            return x => (x.Name.ToUpper().Contains(text)
                               || x.Description.ToUpper().Contains(text));
        }

    }
}
