using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Data Access for Time
    /// </summary>
    public class TimeDAO : BaseDAO<TimeInfo,BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeDAO" /> class.
        /// </summary>
        /// <param name="context">the <see cref="BaseContext" /> instance that permits get the access to the DataBase </param>
        public TimeDAO(BaseContext context) : base(context)
        {
        }
        /// <summary>
        /// Delete a times with the id
        /// </summary>
        /// <param name="id">Id of the times to delete</param>
        public void Delete(int id)
        {
            this.Delete(new TimeInfo() { Id = id });
        }

        /// <summary>
        /// Update the specific information to the Time
        /// </summary>
        /// <param name="record">the <see cref="TimeInfo" />data to perfom update</param>
        [ExceptionCallHandler]
        public override void Update(TimeInfo record)
        {
            // Finds an entity already tracked for this record. When Id is 0, the match is on
            // (BuiltinId, ModelId), looking first in Local and then in the database, which starts
            // tracking the row. When Id is set, only Local is searched.
            var entity =  record.Id == 0? (context.Times.Local
                .Where(x=>x.BuiltinId == record.BuiltinId && x.ModelId == record.ModelId).FirstOrDefault()
                ?? context.Times.Where(x=>x.BuiltinId == record.BuiltinId && x.ModelId == record.ModelId).FirstOrDefault())
                : context.Times.Local.Where(x => x.Id == record.Id).FirstOrDefault();
            // Copying onto the tracked instance avoids attaching a second object with the same
            // key, which EF rejects.
            if (entity != null)
            {
                // The key is aligned before SetValues because EF refuses to change a key value.
                // For example, a record with Id 0 matched to entity 5 becomes 5.
                record.Id = entity.Id;
                // In this path every scalar value is copied, including BuiltinId, ModelId and
                // ContractType.
                context.Entry(entity).CurrentValues.SetValues(record);
            }
            else
            {
                // No tracked instance was found, so the record is attached as modified. All
                // columns are written except the three excluded below.
                context.Entry(record).State = System.Data.Entity.EntityState.Modified;
                context.Entry(record).Property(x => x.BuiltinId).IsModified = false;
                context.Entry(record).Property(x => x.ModelId).IsModified = false;
                context.Entry(record).Property(x => x.ContractType).IsModified = false;
            }
            context.SaveChanges();
        }

        /// <summary>
        /// Retrieves a list of times from the datasource.
        /// </summary>
        /// <param name="filter">Lambda expression used to filter the results.</param>
        /// <returns>List of <see cref="TimeInfo" /></returns>
        [ExceptionCallHandler]
        public override List<TimeInfo> List(System.Linq.Expressions.Expression<Func<TimeInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                filter = x => true;
            }
            // Two left joins to Status supply the start and end status names. A time whose status
            // is missing is kept, and that name is null. The ordering by name happens in memory.
            return context.Times.Where(filter)
                .GroupJoin(context.Status,time=>time.StartStatusId,sta=>sta.Id,(time,sta)=> new { time,sta=sta.DefaultIfEmpty() })
                .SelectMany(z=>z.sta.Select(m=>new { time = z.time, StartStatusName = m.Name }))
                .GroupJoin(context.Status, time => time.time.EndStatusId, sta => sta.Id, (time, sta) => new { time, sta = sta.DefaultIfEmpty() })
                .SelectMany(z => z.sta.Select(m => new { time = z.time, EndStatusName = m.Name })).ToList()
                .OrderBy(x=>x.time.time.Name).Select(y=> new TimeInfo { Id = y.time.time.Id, Name = y.time.time.Name, BuiltinId = y.time.time.BuiltinId, 
                    EndStatusId = y.time.time.EndStatusId, EndStatusName = y.EndStatusName, ModelId = y.time.time.ModelId, 
                    StartStatusId = y.time.time.StartStatusId, StartStatusName = y.time.StartStatusName,ContractType = y.time.time.ContractType,Target =y.time.time.Target,
                    Compliance = y.time.time.Compliance,
                    Priority=y.time.time.Priority }).ToList();

        }

        /// <summary>
        /// Retrieves a list of times by specific <see cref="TimeInfo"/>Id
        /// </summary>
        /// <param name="modelId">id of model</param>
        /// <param name="categoryId">id of ategory</param>
        /// <returns>List of <see cref="TimeInfo" /></returns>
        public System.Collections.Generic.List<TimeInfo> ListbyModel(int modelId, int? categoryId= null)
        {
            // Without categoryId, every time of the model is returned.
            System.Linq.Expressions.Expression<Func<TimeInfo, bool>> filter = x => x.ModelId == modelId;
            if (categoryId.HasValue)
            {
                // Drops times that this category excludes. Of the rest, keeps times that no other
                // category includes, plus times this category includes itself. Example: a time
                // included only by category 2 shows for 2 but not for 3, while a time with no
                // memberships shows for every category that does not exclude it.
                filter = filter.And(x => !context.CategoryTimes
                     .Where(y => y.CategoryId == categoryId.Value && y.Type == MembershipType.Exclude)
                     .Select(y => y.TimeId)
                     .Contains(x.Id)
                     && (!context.CategoryTimes.Where(y => y.CategoryId != categoryId.Value && y.Type == MembershipType.Include)
                     .Select(y => y.TimeId)
                     .Contains(x.Id)
                     ||
                     context.CategoryTimes.Where(y => y.CategoryId == categoryId.Value && y.Type == MembershipType.Include)
                     .Select(y => y.TimeId)
                     .Contains(x.Id)));
            }

            return this.List(filter);
        }

        /// <summary>
        /// Retrieves a list of times by specific <see cref="RenlazaType"/>
        /// </summary>
        /// <param name="type">type of time</param>
        /// <returns>List of <see cref="TimeInfo" /></returns>
        public System.Collections.Generic.List<TimeInfo> ListbyType(RenlazaType type)
        {
            System.Linq.Expressions.Expression<Func<TimeInfo, bool>> filter = x => x.ContractType == type;
            return this.List(filter);
        }

        /// <summary>
        /// Retrieves a list with times id from the datasource.
        /// </summary>
        /// <param name="filter">Lambda expression used to filter the results.</param>
        /// <returns>List of <see cref="int" /></returns>
        public System.Collections.Generic.List<int> ListSearchIds(System.Linq.Expressions.Expression<Func<TimeInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                filter = x => true;
            }
            return context.Times.Where(filter).Select(x=>x.Id).ToList();
        }

        /// <summary>
        /// Retrieves a list of times with limit search for the datasource.
        /// </summary>
        /// <param name="filter">Lambda expression used to filter the results.</param>
        /// <returns>List of <see cref="SearchField" /></returns>
        [ExceptionCallHandler]
        public System.Collections.Generic.List<SearchField> ListSearchField(System.Linq.Expressions.Expression<Func<TimeInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                filter = x => true;
            }
            // Only Id and Name are read. The other columns stay unset on the result.
            return context.Times.Where(filter).Select(y => new SearchField() { Id = y.Id, Name = y.Name }).ToList();
        }

        /// <summary>
        /// Retrieves a list of times with limit search for the datasource.
        /// </summary>
        /// <returns>List of <see cref="SearchField" /></returns>
        public System.Collections.Generic.List<SearchField> ListSearchField(RenlazaType type)
        {
            // Times whose model has the given type. The model subquery runs inside the same query.
            System.Linq.Expressions.Expression<Func<TimeInfo, bool>> filter = x => context.Models.Where(y =>y.Type == type).Select(y => y.Id).Contains(x.ModelId);
            return this.ListSearchField(filter);
        }

        /// <summary>
        /// Retrieves a list of times with limit search for the datasource.
        /// </summary>
        /// <returns>List of <see cref="SearchField" /></returns>
        public System.Collections.Generic.List<SearchField> ListSearchField(int modelId)
        {
            
            System.Linq.Expressions.Expression<Func<TimeInfo, bool>> filter = x => x.ModelId == modelId;
            return this.ListSearchField(filter);
        }
    }
}
