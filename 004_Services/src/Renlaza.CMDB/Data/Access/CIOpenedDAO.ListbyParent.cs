/*
 * Lists the configuration items that are children in the given relations, with display data
 * gathered from related tables. The chain joins each item to its status, responsible user, impact
 * catalog value, category model, the matching relation rows by ChildId, and that relation's type.
 * The query runs on the first ToList, and each row is then copied in memory into a new
 * CIOpenedInfo. The item fields, status, user, model and relation type joins are inner joins, so
 * an item missing any of them is dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Data.Access
{
    /// <summary>
    /// Representa la implementacion de la entidad de base de datos CMDB_CI (con soporte de multi-idioma)
    /// </summary>
    public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
    {
        /// <summary>
        /// Listas las configuraciones CI que estan relacionadas al CI padre
        /// </summary>
        /// <param name="query">consulta CIOpenedInfo</param>
        /// <param name="relationFilter">consulta Relation</param>
        public override List<CIOpenedInfo> ListbyParent(IQueryable<CIOpenedInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            // The impact lookup is a group join flattened with DefaultIfEmpty, so an item whose
            // ImpactId matches no catalog value is kept rather than dropped. An item that is the
            // child in more than one row of relationFilter comes back once per row, each copy with
            // that row's ReasonId and ReasonName. For example, an item that is the child in two
            // relations yields two entries that differ only in reason.
            var list = query.Join(context.Status, x => x.StateId, y => y.Id, (x, y) => new
            {
                x,
                CurrentStatusName = y.Name,
                BackgroundCurrentStatus = y.BackgroundColorRgb
            }).Join(context.Users, x => x.x.ResponsibleId, y => y.Id, (x, y) => new { x, ResponsibleName = y.Name })
                .GroupJoin(context.CatalogValues, a => a.x.x.ImpactId, b => b.Id, (a, c) => new
                {
                    a,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(z => z.c.Select(m => new { n = z.a, ImpactName = m.Value }))
                .Select(z => new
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
                })
                .Join(context.Models, x => x.CategoryId, y => y.Id, (x, y) => new
                {
                    x,
                    CategoryName = y.Name,
                    CategoryImage = y.Script
                })
                //--- Busca los items que tienen una relacion y la que esta o se ve
                .Join(relationFilter, x => x.x.Id, y => y.ChildId, (x, y) => new
                {
                    x.x,
                    x.CategoryName,
                    x.CategoryImage,
                    ReasonId = y.TypeId
                })
                //--Busca el nombre de la relacion para mostrarlo en el CI
                .Join(context.RelationTypes, x => x.ReasonId, y => y.Id, (x, y) => new
                {
                    x.x,
                    x.CategoryName,
                    x.CategoryImage,
                    x.ReasonId,
                    ReasonName = y.TargetName,
                })
                .ToList()
                .Select(z => new CIOpenedInfo()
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
                    ReasonName = z.ReasonName
                }).ToList();
            // The returned list is already materialized, so no further query runs against the
            // context. It is empty when no item passes every join.
            return list;
        }
    }
}
