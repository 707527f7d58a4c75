using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Data access object of Item, for Sql Server database.
    /// </summary>
    public partial class ItemDWLastDAO : ItemDAO<ItemDWLastInfo>
    {
        /// <summary>
        /// Returns a list of ItemDWLastInfo object, using the filter criteria.
        /// </summary>
        /// <returns>A list of ItemDWLastInfo objects.</returns>
        public override List<ItemDWLastInfo> ListbyParent(IQueryable<ItemDWLastInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            //Base query and a list of ids to filter.
            return query
                    .Join(relationFilter, x => x.Id, y => y.ChildId, (x, y) => new { x, RegistryTypeId = y.TypeId })
                    .Join(this.context.RelationTypes, x => x.RegistryTypeId, y => y.Id, (x, y) => new { x.x, x.RegistryTypeId, RegistryTypeName = y.TargetName })
                    .Join(this.context.Projects, x => x.x.ProjectId, y => y.Id, (x, y) => new { x.x, x.RegistryTypeId, x.RegistryTypeName, x.x.ProjectId, ProjectName = y.Name })
                    .GroupJoin(this.context.Users, x => x.x.CustomerId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                    .SelectMany(z => z.y.Select(m => new { c = z.x, CustomerName = m.Name }))
                    .GroupJoin(this.context.Companies, x => x.c.x.CompanyId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                    .SelectMany(z => z.y.Select(m => new { co = z.x, CompanyName = m.Name }))
                    .GroupJoin(this.context.Users, x => x.co.c.x.AuthorId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                    .SelectMany(z => z.y.Select(m => new { a = z.x, AuthorName = m.Name }))
                    .GroupJoin(this.context.Models, x => x.a.co.c.x.ModelId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                    .SelectMany(z => z.y.Select(m => new { mo = z.x, ModelName = m.Name }))
                    .GroupJoin(this.context.Groups, x => x.mo.a.co.c.x.GroupId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                    .SelectMany(z => z.y.Select(m => new { g = z.x, GroupName = m.Name }))
                    .GroupJoin(this.context.CIOpeneds, x => x.g.mo.a.co.c.x.CiId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
                    .SelectMany(z => z.y.Select(m => new { ci = z.x, CiName = m.Name }))
                    .Select(z => new
                    {
                        z.ci.g.mo.a.co.c.x.Id,
                        z.ci.g.mo.a.co.c.x.IdbyProject,
                        z.ci.g.mo.a.co.c.x.Subject,
                        z.ci.g.mo.a.co.c.x.Type,
                        z.ci.g.mo.a.co.c.x.StateId,
                        StatusName = z.ci.g.mo.a.co.c.x.StateName,
                        z.ci.g.mo.a.co.c.x.BackgroundColorRgb,
                        z.ci.g.mo.a.co.c.x.ServiceName,
                        z.ci.g.mo.a.co.c.x.CategoryName,
                        z.ci.g.mo.a.co.c.x.ResponsibleId,
                        z.ci.g.mo.a.co.c.x.ResponsibleName,
                        z.ci.g.mo.a.co.c.x.OpenedDate,
                        z.ci.g.mo.a.co.c.x.ModifiedDate,
                        z.ci.g.mo.a.co.c.x.AddDate1,
                        z.ci.g.mo.a.co.c.x.AddDate2,
                        z.ci.g.mo.a.co.c.RegistryTypeId,
                        z.ci.g.mo.a.co.c.RegistryTypeName,
                        z.ci.g.mo.a.co.c.x.AddInt1,
                        z.ci.g.mo.a.co.c.x.AddInt4,
                        z.ci.g.mo.a.co.c.x.AddInt5,
                        z.ci.g.mo.a.co.c.x.AddInt6,
                        z.ci.g.mo.a.co.c.x.AddInt7,
                        z.ci.g.mo.a.co.c.x.AddInt8,
                        z.ci.g.mo.a.co.c.x.AddStr1,
                        z.ci.g.mo.a.co.c.x.AddStr2,
                        z.ci.g.mo.a.co.c.x.AddDate3,
                        z.ci.g.mo.a.co.c.x.AddDate4,
                        z.ci.g.mo.a.co.c.x.AuthorId,
                        z.ci.g.mo.AuthorName,
                        z.ci.g.mo.a.co.c.x.CustomerId,
                        z.ci.g.mo.a.co.CustomerName,
                        z.ci.g.mo.a.co.c.x.ProjectId,
                        z.ci.g.mo.a.co.c.ProjectName,
                        z.ci.g.mo.a.co.c.x.Description,
                        z.ci.g.mo.a.co.c.x.CompanyId,
                        z.ci.g.mo.a.CompanyName,
                        z.ci.g.mo.a.co.c.x.ServiceId,
                        z.ci.g.mo.a.co.c.x.CategoryId,
                        z.ci.g.mo.a.co.c.x.ModelId,
                        z.ci.g.ModelName,
                        z.ci.g.mo.a.co.c.x.GroupId,
                        z.ci.GroupName,
                        z.ci.g.mo.a.co.c.x.CiId,
                        z.CiName,
                    }).ToList().Select(z => new ItemDWLastInfo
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
        }
    }
}
