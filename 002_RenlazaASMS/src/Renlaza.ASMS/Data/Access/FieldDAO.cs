using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Represent FieldInfo data access
    /// </summary>
    public class FieldDAO : BaseDAO<FieldInfo, BaseContext>
    {

        /// <summary>
        /// Custom Constructor, Set a context instance
        /// </summary>
        /// <param name="context">Instance of Context</param>
        public FieldDAO(BaseContext context) 
            : base(context)
        {
        }

        /// <summary>
        /// Overload method of delete. delete a field by id
        /// </summary>
        /// <param name="id">Field id</param>
        public void Delete(int id)
        {
            this.Delete(new FieldInfo { Id = id });
        }

        /// <summary>
        /// Update a field instance
        /// This exclude BuiltinId property
        /// </summary>
        /// <param name="record">instance for update</param>
        public override void Update(FieldInfo record)
        {
            try
            {
                FieldInfo item = null;
                // With Id 0 the record is matched by BuiltinId, Type, ModelId and ProjectId. Local
                // only looks at entities already tracked by this context and never queries the
                // database.
                if (record.Id == 0)
                {
                    item = context.Fields.Local.Where(x => x.BuiltinId == record.BuiltinId && x.Type == record.Type && x.ModelId == record.ModelId && x.ProjectId == record.ProjectId).FirstOrDefault();
                }
                else
                {
                    item = context.Fields.Local.Where(x => x.Id == record.Id).FirstOrDefault();
                }
                if (item != null)
                {
                    // Copying the tracked Id and BuiltinId onto record keeps SetValues from
                    // overwriting the key or BuiltinId with the incoming values.
                    record.Id = item.Id;
                    record.BuiltinId = item.BuiltinId;
                    // Values are copied onto the tracked instance because attaching a second
                    // instance with the same key to the context would fail.
                    context.Entry(item).CurrentValues.SetValues(record);
                }
                else
                {

                    // An untracked record is attached as Modified, so every column is written
                    // except BuiltinId, which the next line excludes.
                    context.Entry(record).State = System.Data.Entity.EntityState.Modified;
                    context.Entry(record).Property(x => x.BuiltinId).IsModified = false;
                }
                context.SaveChanges();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, PolicyType.DataAccessPolicy, true);
            }
        }

        /// <summary>
        /// Get order position
        /// </summary>
        /// <param name="type">Field type</param>
        /// <param name="projectId">Project Id related to the filed</param>
        /// <param name="modelId">Model id related to the filed</param>
        /// <returns>last order position</returns>
        public int GetOrder(RenlazaType type, int? projectId, int? modelId)
        {
            int order = 0;

            try
            {
                // EF6 by default compares the nullable ProjectId and ModelId null-safely, so a
                // null argument matches rows where the column is null. Max yields null when no row
                // matches.
                int? last = context.Fields.Where(x => x.Type == type && x.ProjectId == projectId && x.ModelId == modelId).Max(x => x.Order);
                if (last.HasValue)
                {
                    // This returns the highest Order in use, not the next one. With Orders 1, 2
                    // and 4 it returns 4; with no fields it returns 0.
                    order = last.Value;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, PolicyType.DataAccessPolicy, true);
            }

            return order;
        }

        /// <summary>
        /// Get a list of fields to for save in database field by model
        /// </summary>
        /// <param name="type">Field type</param>
        /// <param name="modelId">Model Id</param>
        /// <returns>List of field to create related to a model</returns>
        public List<FieldInfo> ListbyModel(RenlazaType type, int modelId)
        {
            // Model-level fields carry a ModelId and a null ProjectId; project-level fields are
            // the reverse, as ListbyProject shows.
            return this.List(x => x.Type == type && x.ModelId == modelId && x.ProjectId == null);
        }

        /// <summary>
        /// Get a list of fields to for save in database field by project
        /// </summary>
        /// <param name="type">Field type</param>
        /// <param name="projectId">Project Id</param>
        /// <returns>List of field to create related to a project</returns>
        public List<FieldInfo> ListbyProject(RenlazaType type, int projectId)
        {
            return this.List(x => x.Type == type && x.ProjectId == projectId && x.ModelId == null);
        }

        /// <summary>
        /// Overload list method, this list the fields ordered
        /// </summary>
        /// <param name="filter">filter to be applied with where</param>
        /// <returns>List ordere by property order</returns>
        public override List<FieldInfo> List(System.Linq.Expressions.Expression<Func<FieldInfo, bool>> filter = null)
        {
            // Sorting by Order happens in memory on the list base.List returns.
            return base.List(filter).OrderBy(x => x.Order).ToList();
        }

        /// <summary>
        /// List a set of Ids field for search
        /// </summary>
        /// <param name="filter">filter to be applied</param>
        /// <returns>List of id</returns>
        public List<int> ListSearchIds(System.Linq.Expressions.Expression<Func<FieldInfo, bool>> filter = null)
        {
            IQueryable<FieldInfo> query = context.Fields;
            if (filter != null)
                query = query.Where(filter);
            // Id is nullable on the entity; .Value here is translated as a plain column read
            // inside the SQL projection.
            return query.Select(x => x.Id.Value).ToList();
        }

        /// <summary>
        /// List a set of Search Field instances, for ui search
        /// </summary>
        /// <param name="filter">filter to be applied</param>
        /// <returns>List of Search Field</returns>
        public List<SearchField> ListSearchField(System.Linq.Expressions.Expression<Func<FieldInfo, bool>> filter = null)
        {
            List<SearchField> list = new List<SearchField>();
            try
            {
                IQueryable<FieldInfo> query = context.Fields;
                if (filter != null)
                    query = query.Where(filter);
                // The projection into SearchField runs in SQL, ordered by Order. Without a filter,
                // every field of every scope is returned.
                list = query.OrderBy(x => x.Order).Select(y => new SearchField { Id = y.Id.Value, Name = y.Name, Type = y.FieldType, CatalogId = y.CatalogId }).ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, PolicyType.DataAccessPolicy, true);
            }
            return list;
        }

        /// <summary>
        /// List a set of Search Field instances, by type
        /// </summary>
        /// <param name="type">field type</param>
        /// <returns>List of Search field</returns>
        public List<SearchField> ListSearchField(RenlazaType type)
        {
            return ListSearchField(x => x.Type == type);
        }

        /// <summary>
        /// List a set of Search Field instances, by model
        /// </summary>
        /// <param name="modelId">Model Id</param>
        /// <returns>List of Search field</returns>
        public List<SearchField> ListSearchFieldbyModel(int modelId)
        {
            // Unlike ListbyModel, any Type matches and ProjectId is not required to be null.
            return ListSearchField(x => x.ModelId == modelId);
        }

        /// <summary>
        /// List a set of Search Field instances, by project
        /// </summary>
        /// <param name="projectId">Project Id</param>
        /// <returns>List of Search field</returns>
        public List<SearchField> ListSearchFieldbyProject(RenlazaType type, int projectId)
        {
            return ListSearchField(x => x.Type==type && x.ProjectId == projectId);
        }

        /// <summary>
        /// List a set of SearchValue instances
        /// </summary>
        /// <param name="fieldId">Field Id</param>
        /// <returns>List of SearchValue</returns>
        public List<SearchValue> ListSearchValues(int fieldId)
        {
            List<SearchValue> list = new List<SearchValue>();
            try
            {
                // ToList runs the query first because ToString on the ids can't be translated by
                // LINQ to Entities, so the string mapping happens in memory. A null ParentId stays
                // null instead of becoming a string.
                list = context.FieldValues.Where(x => x.FieldId == fieldId).ToList().Select(y =>
                    new SearchValue
                    {
                        Id = y.Id.ToString(),
                        Name = y.Value,
                        ParentId = y.ParentId == null ? null : y.ParentId.ToString()
                    }).ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, PolicyType.DataAccessPolicy, true);
            }
            return list;
        }
    }
}
