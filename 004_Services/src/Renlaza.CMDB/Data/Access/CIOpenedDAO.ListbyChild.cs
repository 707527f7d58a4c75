/*
 * Builds the rows of the child CI grid by composing one query over the given CI query and relation
 * filter, using the context's status, user, catalog value, model and relation type tables. The
 * query runs once, and each resulting row is mapped to a new CIOpenedInfo. A CI survives only if
 * it matches a status, a responsible user, a model and at least one relation in the filter. The
 * impact lookup is the only optional one.
 */
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;

namespace Renlaza.CMDB.Data.Access
{
    /// <summary>
    /// Clase CIDAO  que abastece de funciones los llamados del BPL de CIs
    /// </summary>
    public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
    {
        #region methods

        /// <summary>
        /// Obtiene la información para la grilla de los Ci Hijo
        /// </summary>
        /// <param name="query">Consulta de los CIs</param>
        /// <param name="relationFilter">Relaciones de los CIs seleccionados</param>
        /// <returns>List de CIOpenedInfo</returns>
        public override List<CIOpenedInfo> ListbyChild(IQueryable<CIOpenedInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            // This is an inner join, so a CI whose StateId has no Status row is dropped from the
            // result.
            var openedInfoQuery =
                   from openedCis in query
                   join status in context.Status on openedCis.StateId equals status.Id
                   select new
                   {
                       x = openedCis,
                       CurrentStatusName = status.Name,
                       BackgroundCurrentStatus = status.BackgroundColorRgb,
                   };

            // This inner join on ResponsibleId also drops any CI without a matching user.
            var query1 =
                from x in openedInfoQuery
                join user in context.Users on x.x.ResponsibleId equals user.Id
                select new
                {
                    x,
                    ResponsibleName = user.Name
                };
            // GroupJoin with DefaultIfEmpty acts as a left join, so CIs with no catalog value for
            // ImpactId are kept.
            var query2 = query1.GroupJoin(context.CatalogValues, a => a.x.x.ImpactId, b => b.Id, (a, c) => new { a, c = c.DefaultIfEmpty() });
            // This flattens the left join and the nested anonymous types into one row; when no
            // catalog value matched, m is null and ImpactName becomes null.
            var query3 = query2.SelectMany(z => z.c.Select(m => new { n = z.a, ImpactName = m.Value })).Select(z => new
            {
                z.n.x.x.Id,
                z.n.x.x.Name,
                z.n.x.x.Description,
                CurrentStatusId = z.n.x.x.StateId,
                z.n.x.x.CategoryId,
                z.n.x.x.Type,
                z.n.x.CurrentStatusName,
                z.n.x.BackgroundCurrentStatus,
                z.n.ResponsibleName,
                z.ImpactName
            });
            // CategoryId is matched to a model, whose Name and Script become the category name and
            // image.
            var query4 = query3.Join(context.Models, x => x.CategoryId, y => y.Id, (x, y) => new
            {
                x,
                CategoryName = y.Name,
                CategoryImage = y.Script
            });
            // Each relation whose ParentId equals the CI Id yields its own row, so a CI found in
            // three such relations appears three times, and a CI found in none is dropped.
            var query5 = query4.Join(relationFilter, x => x.x.Id, y => y.ParentId, (x, y) => new
            {
                x.x,
                x.CategoryName,
                x.CategoryImage,
                ReasonId = y.TypeId
            });
            // ToList runs the whole composed query once; the relation type's SourceName becomes
            // the reason name.
            var relationInforesults = query5.Join(context.RelationTypes, x => x.ReasonId, y => y.Id, (x, y) => new
            {
                x.x,
                CategoryName = x.CategoryName,
                CategoryImage = x.CategoryImage,
                ReasonId = x.ReasonId,
                ReasonName = y.SourceName

            }).ToList();


            // This mapping runs in memory on the materialized rows, and properties not set here
            // keep their defaults.
            return relationInforesults.Select(z =>
                new CIOpenedInfo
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
                    ImpactName = z.x.ImpactName,
                    ReasonId = z.ReasonId,
                    ReasonName = z.ReasonName,

                }).ToList();
        }
        #endregion

    }
}
