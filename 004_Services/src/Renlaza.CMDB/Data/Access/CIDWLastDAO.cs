/*
 * Reads CIDWLastInfo rows from the CMDB context and returns them as lists, either plainly or
 * joined to relations in either direction. Each query method first projects a fixed set of columns
 * into an anonymous type, then materializes it with ToList, so the query provider fetches only
 * those columns. It then copies the values into new CIDWLastInfo objects in memory. The relation
 * methods join the rows to a relation filter and then to context.RelationTypes, carrying the
 * relation's TypeId as ReasonId and a name taken from the matched relation type. The filter
 * overload runs context.CIDWLasts through the query overload and sorts the result by Name.
 */
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.CMDB.Data.Access
{
    public class CIDWLastDAO : CIDAO<CIDWLastInfo>
    {
        public CIDWLastDAO(CMDBContext context) : base(context) { }



        /// <summary>
        /// Properties left out of both projections, such as TypeName, ReasonId and ReasonName, keep
        /// their default values on the returned objects. An empty query yields an empty list, and
        /// no ordering is applied here.
        /// </summary>
        public override List<CIDWLastInfo> List(IQueryable<CIDWLastInfo> query)
        {
            return query.Select(x => new
            {
                x.Id,
                x.Name,
                x.Description,
             
                x.StateId,
                x.CategoryId,
                x.Type,
                x.StateName,
                x.StringStatusColor,
                x.CategoryName,
                x.CategoryImage,
                x.ResponsibleName,
                x.ImpactName
            
            }).ToList().Select(z => new CIDWLastInfo
            {
                Id = z.Id,
                Name = z.Name,
                Description = z.Description,
                StateId = z.StateId,
                CategoryId = z.CategoryId,
                Type = z.Type,
                StateName = z.StateName,
                StringStatusColor = z.StringStatusColor,
                CategoryName = z.CategoryName,
                CategoryImage = z.CategoryImage,
                ResponsibleName = z.ResponsibleName,
                ImpactName = z.ImpactName,
            }).ToList();
        }
        /// <summary>
        /// Returns the CIs whose Id equals a relation's ParentId, so each result is the parent side
        /// of a relation in relationFilter. ReasonName is taken from the relation type's
        /// SourceName.
        /// </summary>
        public override List<CIDWLastInfo> ListbyChild(IQueryable<CIDWLastInfo> query, IQueryable<RelationInfo> relationFilter)
        {

            // This is an inner join, so CIs with no matching relation are dropped. A CI that
            // matches three relations comes back three times, once per relation, each with its own
            // ReasonId.
            var cis = query.Join(relationFilter, x => x.Id, y => y.ParentId,
                (x, y) => new { x, x.StateName, x.StringStatusColor, x.TypeName, ReasonId = y.TypeId });
            // A second inner join drops any relation whose TypeId has no row in RelationTypes.
            var cis1 = cis.Join(context.RelationTypes, x => x.ReasonId, y => y.Id,
                (x, y) => new { x.x, x.StateName, x.StringStatusColor, x.TypeName, x.ReasonId, ReasonName = y.SourceName });

            return cis1.Select(x => new
            {
                x.x.Id,
                x.x.Name,
                x.x.Description,
              
                x.x.StateId,
                x.x.CategoryId,
                x.x.Type,
                x.StateName,
                x.StringStatusColor,
                x.x.CategoryName,
                x.x.CategoryImage,
                x.x.ResponsibleName,
                x.x.ImpactName,
                x.ReasonId,
                x.ReasonName
            }).ToList().Select(z => new CIDWLastInfo
            {
                Id = z.Id,
                Name = z.Name,
                Description = z.Description,
          
                StateId = z.StateId,
                CategoryId = z.CategoryId,
                Type = z.Type,
                StateName = z.StateName,
                StringStatusColor = z.StringStatusColor,
                CategoryName = z.CategoryName,
                CategoryImage = z.CategoryImage,
                ResponsibleName = z.ResponsibleName,
                ImpactName = z.ImpactName,
                ReasonId=z.ReasonId,
                ReasonName   = z.ReasonName,
            }).ToList();
        }
        /// <summary>
        /// Mirrors ListbyChild, but matches the CI Id to ChildId and takes ReasonName from
        /// TargetName. Each result is therefore the child side of a relation in relationFilter.
        /// </summary>
        public override List<CIDWLastInfo> ListbyParent(IQueryable<CIDWLastInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            var cis = query.Join(relationFilter, x => x.Id, y => y.ChildId,
                (x, y) => new { x, x.StateName, x.StringStatusColor, x.TypeName, ReasonId = y.TypeId });
            var cis1 = cis.Join(context.RelationTypes, x => x.ReasonId, y => y.Id,
                (x, y) => new { x.x, x.StateName, x.StringStatusColor, x.TypeName, x.ReasonId, ReasonName = y.TargetName });

            return cis1.Select(x => new
            {
                x.x.Id,
                x.x.Name,
                x.x.Description,
               
                x.x.StateId,
                x.x.CategoryId,
                x.x.Type,
                x.StateName,
                x.StringStatusColor,
                x.x.CategoryName,
                x.x.CategoryImage,
                x.x.ResponsibleName,
                x.x.ImpactName,
                x.ReasonId,
                x.ReasonName
            }).ToList().Select(z => new CIDWLastInfo
            {
                Id = z.Id,
                Name = z.Name,
                Description = z.Description,
           
                StateId = z.StateId,
                CategoryId = z.CategoryId,
                Type = z.Type,
                StateName = z.StateName,
                StringStatusColor = z.StringStatusColor,
                CategoryName = z.CategoryName,
                CategoryImage = z.CategoryImage,
                ResponsibleName = z.ResponsibleName,
                ImpactName = z.ImpactName,
                ReasonId =z.ReasonId,
                ReasonName=z.ReasonName,
            }).ToList();
        }


        // Implicit data access methods

        /// <summary>
        /// Get list by query options
        /// </summary>
        /// <param name="filter">Filter expression</param>
        /// <returns>Items list</returns>
        [ExceptionCallHandler(PolicyType.BUSINESS)]
        public override List<CIDWLastInfo> List(Expression<Func<CIDWLastInfo, bool>> filter = null)
        {
            // Swapping a null filter for one that always returns true makes the call list every
            // row.
            if (filter == null)
                filter = x => true;

            // The sort runs in memory on the already built list, not in the database, so it orders
            // the full materialized result by Name with the default string comparer.
            return List(context.CIDWLasts.Where(filter)).OrderBy(x => x.Name).ToList();
        }
    }
}
