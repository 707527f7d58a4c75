using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Data.Access;
using System.Data.Entity;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Computes per-user counts and remaining time from opened items, and reads or deletes stored
    /// item load rows.
    /// </summary>
    public class ItemLoadDAO : BaseDAO<ItemLoadInfo, QUAMELIOContext>
    {
        public ItemLoadDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        /// <summary>
        /// List group user cases
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public List<ItemLoadInfo> ListCaseCount(int groupId, int projectId, RenlazaType type)
        {
            // Counting happens in the database. The first ToList is needed because a mapped entity
            // type such as ItemLoadInfo cannot be constructed inside a LINQ to Entities query, so
            // it is built in memory. Users with no opened items get no entry.
            return context.ItemsOpened.Where(x => x.GroupId == groupId && x.ProjectId == projectId && x.Type == type)
                .GroupBy(x => x.ResponsibleId)
                .Select(x => new { ResponsibleId = x.Key, Count = x.Count() })
                .ToList()
                .Select(z => new ItemLoadInfo
                {
                    UserId = z.ResponsibleId,
                    Load = z.Count
                })
                .ToList();
        }

        /// <summary>
        /// List project user cases
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public List<ItemLoadInfo> ListCaseCount(int projectId, RenlazaType type)
        {
            // Same count as the group overload, without the group filter.
            return context.ItemsOpened.Where(x => x.ProjectId == projectId && x.Type == type)
                .GroupBy(x => x.ResponsibleId)
                .Select(x => new { ResponsibleId = x.Key, Count = x.Count() })
                .ToList()
                .Select(z => new ItemLoadInfo
                {
                    UserId = z.ResponsibleId,
                    Load = z.Count
                })
                .ToList();

        }

        /// <summary>
        /// List group user cases - load
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public List<ItemLoadInfo> ListCaseLoad(int groupId, int projectId, RenlazaType type, int bultinId)
        {
            // Only time rows whose TimeId belongs to a Times entry with the given BuiltinId count.
            // The inner join drops items that have no such row, so their responsible users are
            // absent rather than listed with zero.
            return context.ItemsOpened
                .Where(x => x.GroupId == groupId && x.ProjectId == projectId && x.Type == type)
                .Join(context.TimeOpenedDatas.Where(x => context.Times.Where(t => t.BuiltinId == bultinId)
                .Select(t => t.Id).Contains(x.TimeId)), x => x.Id, y => y.ItemId,
                        (x, y) => new { x.ResponsibleId, y.EstimatedTime, y.Time })
                .GroupBy(x => x.ResponsibleId)
                .Select(z => new { ResponsibleId = z.Key, Count = z.Sum(x => (x.EstimatedTime - x.Time) > 0 ? (x.EstimatedTime - x.Time) : 0) })
                .ToList()
                .Select(z => new ItemLoadInfo
                {
                    UserId = z.ResponsibleId,
                    Load = (int?)z.Count
                })
                .ToList();
        }

        /// <summary>
        /// List project user cases - load
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public List<ItemLoadInfo> ListCaseLoad(int projectId, RenlazaType type, int bultinId)
        {
            // Same remaining-time sum as the group overload, across every group in the project.
            return context.ItemsOpened
                .Where(x => x.ProjectId == projectId && x.Type == type)
                .Join(context.TimeOpenedDatas.Where(x => context.Times.Where(t => t.BuiltinId == bultinId)
                .Select(t => t.Id).Contains(x.TimeId)), x => x.Id, y => y.ItemId,
                        (x, y) => new { x.ResponsibleId, y.EstimatedTime, y.Time })
                .GroupBy(x => x.ResponsibleId)
                .Select(z => new { ResponsibleId = z.Key, Count = z.Sum(x => (x.EstimatedTime - x.Time) > 0 ? (x.EstimatedTime - x.Time) : 0) })
                .ToList()
                .Select(z => new ItemLoadInfo
                {
                    UserId = z.ResponsibleId,
                    Load = (int?)z.Count
                })
                .ToList();
        }

        /// <summary>
        /// Returns the item load list according to the group and project
        /// </summary>
        /// <param name="groupId">Group identifier</param>
        /// <param name="projectId">Project identifier</param>
        /// <returns>Returns the item load list according to the group and project</returns>
        public List<ItemLoadInfo> List(int groupId,int projectId, RenlazaType type)
        {
            return List(x => x.GroupId == groupId && x.ProjectId == projectId && x.Type == type);
        }

        /// <summary>
        /// Returns the item load list according to the project
        /// </summary>
        /// <param name="projectId">Project identifier</param>
        /// <returns>Returns the item load list according to the project</returns>
        public List<ItemLoadInfo> List(int projectId, RenlazaType type)
        {
            return List(x => x.ProjectId == projectId && x.Type == type);
        }

        /// <summary>
        /// Delete the item load for particular list
        /// </summary>
        /// <param name="list">List of item load</param>
        [ExceptionCallHandler]
        public virtual void Delete(List<ItemLoadInfo> list)
        {
            // Entries must belong to this context. All removals are committed in one SaveChanges.
            context.ItemLoads.RemoveRange(list);
            context.SaveChanges();
        }
    }
}
