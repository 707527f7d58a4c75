/*
 * Turns a filtered set of items into a flat list of ItemDWLastInfo records that carry the item's
 * own columns plus the display names of related records. ListbyChild keeps items that are the
 * parent of a relation in the given filter and whose relation type and project exist, then tags
 * each row with that relation's type. It then looks up customer, company, author, model, group and
 * CI names from the data context. Everything up to the first ToList runs as one database query,
 * and the copy into ItemDWLastInfo objects happens afterwards in memory.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Data.Access
{
    public partial class ItemDWLastDAO : ItemDAO<ItemDWLastInfo>
    {
        /// <summary>
        /// Lista Tareas filtradas por child
        /// </summary>
        public override List<ItemDWLastInfo> ListbyChild(IQueryable<ItemDWLastInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            // The first three joins are inner joins, so a row is dropped when it has no relation
            // in the filter, no matching relation type or no matching project. Each matching
            // relation yields its own row: an item with Id 7 that is the ParentId of two filter
            // relations, with TypeId 3 and 5, comes back twice, once with RegistryTypeId 3 and
            // once with 5. The later GroupJoin, DefaultIfEmpty and SelectMany pairs are left
            // joins, so a row is kept when, for example, CustomerId matches no user, and its
            // CustomerName comes back null from the query. Each of those steps wraps the previous
            // row in a new anonymous object (c, co, a, mo, g, ci), which is why the projection
            // reaches the item through z.ci.g.mo.a.co.c.x. Adding another join adds one more level
            // to every one of those paths.
            var list = query.Join(relationFilter, x => x.Id, y => y.ParentId, (x, y) => new { x, RegistryTypeId = y.TypeId })
                .Join(context.RelationTypes, x => x.RegistryTypeId, y => y.Id, (x, y) => new { x.x, x.RegistryTypeId, RegistryTypeName = y.SourceName })
                .Join(context.Projects, x => x.x.ProjectId, y => y.Id, (x, y) => new { x.x, x.RegistryTypeId, x.RegistryTypeName, x.x.ProjectId, ProjectName = y.Name })
                .GroupJoin(context.Users, x => x.x.CustomerId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                .SelectMany(z => z.y.Select(m => new { c = z.x, CustomerName = m.Name }))
                .GroupJoin(context.Companies, x => x.c.x.CompanyId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                .SelectMany(z => z.y.Select(m => new { co = z.x, CompanyName = m.Name }))
                .GroupJoin(context.Users, x => x.co.c.x.AuthorId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                .SelectMany(z => z.y.Select(m => new { a = z.x, AuthorName = m.Name }))
                .GroupJoin(context.Models, x => x.a.co.c.x.ModelId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                .SelectMany(z => z.y.Select(m => new { mo = z.x, ModelName = m.Name }))
                .GroupJoin(context.Groups, x => x.mo.a.co.c.x.GroupId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                .SelectMany(z => z.y.Select(m => new { g = z.x, GroupName = m.Name }))
                .GroupJoin(context.CIOpeneds, x => x.g.mo.a.co.c.x.CiId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                .SelectMany(z => z.y.Select(m => new { ci = z.x, CiName = m.Name }))
                .Select(z => new
                {
                    Id = z.ci.g.mo.a.co.c.x.Id,
                    IdbyProject = z.ci.g.mo.a.co.c.x.IdbyProject,
                    Subject = z.ci.g.mo.a.co.c.x.Subject,
                    Type = z.ci.g.mo.a.co.c.x.Type,
                    StateId = z.ci.g.mo.a.co.c.x.StateId,
                    StatusName = z.ci.g.mo.a.co.c.x.StateName,
                    BackgroundColorRgb = z.ci.g.mo.a.co.c.x.BackgroundColorRgb,
                    ServiceName = z.ci.g.mo.a.co.c.x.ServiceName,
                    CategoryName = z.ci.g.mo.a.co.c.x.CategoryName,
                    ResponsibleId = z.ci.g.mo.a.co.c.x.ResponsibleId,
                    ResponsibleName = z.ci.g.mo.a.co.c.x.ResponsibleName,
                    OpenedDate = z.ci.g.mo.a.co.c.x.OpenedDate,
                    ModifiedDate = z.ci.g.mo.a.co.c.x.ModifiedDate,
                    AddDate1 = z.ci.g.mo.a.co.c.x.AddDate1,
                    AddDate2 = z.ci.g.mo.a.co.c.x.AddDate2,
                    RegistryTypeId = z.ci.g.mo.a.co.c.RegistryTypeId,
                    RegistryTypeName = z.ci.g.mo.a.co.c.RegistryTypeName,
                    AddInt1 = z.ci.g.mo.a.co.c.x.AddInt1,
                    AddInt4 = z.ci.g.mo.a.co.c.x.AddInt4,
                    AddInt5 = z.ci.g.mo.a.co.c.x.AddInt5,
                    AddInt6 = z.ci.g.mo.a.co.c.x.AddInt6,
                    AddInt7 = z.ci.g.mo.a.co.c.x.AddInt7,
                    AddInt8 = z.ci.g.mo.a.co.c.x.AddInt8,
                    AddStr1 = z.ci.g.mo.a.co.c.x.AddStr1,
                    AddStr2 = z.ci.g.mo.a.co.c.x.AddStr2,
                    AddDate3 = z.ci.g.mo.a.co.c.x.AddDate3,
                    AddDate4 = z.ci.g.mo.a.co.c.x.AddDate4,
                    AuthorId = z.ci.g.mo.a.co.c.x.AuthorId,
                    AuthorName = z.ci.g.mo.AuthorName,
                    CustomerId = z.ci.g.mo.a.co.c.x.CustomerId,
                    CustomerName = z.ci.g.mo.a.co.CustomerName,
                    ProjectId = z.ci.g.mo.a.co.c.x.ProjectId,
                    ProjectName = z.ci.g.mo.a.co.c.ProjectName,
                    Description = z.ci.g.mo.a.co.c.x.Description,
                    CompanyId = z.ci.g.mo.a.co.c.x.CompanyId,
                    CompanyName = z.ci.g.mo.a.CompanyName,
                    ServiceId = z.ci.g.mo.a.co.c.x.ServiceId,
                    CategoryId = z.ci.g.mo.a.co.c.x.CategoryId,
                    ModelId = z.ci.g.mo.a.co.c.x.ModelId,
                    ModelName = z.ci.g.ModelName,
                    GroupId = z.ci.g.mo.a.co.c.x.GroupId,
                    GroupName = z.ci.GroupName,
                    CiId = z.ci.g.mo.a.co.c.x.CiId,
                    CiName = z.CiName,
                }).ToList()
                .Select(z => new ItemDWLastInfo()
                {
                    Id = z.Id,
                    IdbyProject = z.IdbyProject,
                    Subject = z.Subject,
                    Type = z.Type,
                    StateId = z.StateId,
                    StateName = z.StatusName,
                    BackgroundColorRgb = z.BackgroundColorRgb,
                    ServiceName = z.ServiceName,
                    CategoryName = z.CategoryName,
                    ResponsibleId = z.ResponsibleId,
                    ResponsibleName = z.ResponsibleName,
                    OpenedDate = z.OpenedDate,
                    ModifiedDate = z.ModifiedDate,
                    AddDate1 = z.AddDate1,
                    AddDate2 = z.AddDate2,
                    RegistryTypeId = z.RegistryTypeId,
                    RegistryTypeName = z.RegistryTypeName,
                    AddInt1 = z.AddInt1,
                    AddInt4 = z.AddInt4,
                    AddInt5 = z.AddInt5,
                    AddInt6 = z.AddInt6,
                    AddInt7 = z.AddInt7,
                    AddInt8 = z.AddInt8,
                    AddStr1 = z.AddStr1,
                    AddStr2 = z.AddStr2,
                    AddDate3 = z.AddDate3,
                    AddDate4 = z.AddDate4,
                    AuthorId = z.AuthorId,
                    AuthorName = z.AuthorName,
                    CustomerId = z.CustomerId,
                    CustomerName = z.CustomerName,
                    ProjectId = z.ProjectId,
                    ProjectName = z.ProjectName,
                    Description = z.Description,
                    CompanyId = z.CompanyId,
                    CompanyName = z.CompanyName,
                    ServiceId = z.ServiceId,
                    CategoryId = z.CategoryId,
                    ModelId = z.ModelId,
                    ModelName = z.ModelName,
                    GroupId = z.GroupId,
                    GroupName = z.GroupName,
                    CiId = z.CiId,
                    CiName = z.CiName,
                }).ToList();

            // The list is fully materialized by the second ToList, and it is empty when no item in
            // the query matches the relation filter. No OrderBy is applied, so rows come in
            // whatever order the database returns them. The in-memory copy maps the anonymous
            // StatusName back onto StateName. It also takes RegistryTypeId and RegistryTypeName
            // from the relation rather than the item, so the same Id can appear more than once
            // with different registry types.
            return list;
        }
    }
}
