using System;
using Renlaza.ASMS.Entities;
using System.Linq.Expressions;
using System.Collections.Generic;
using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Exceptions;
using System.Linq;
using Renlaza.Common;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Class FieldOpenedDataDAO
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Data.Access.BaseDAO{Renlaza.ASMS.Entities.FieldOpenedDataInfo, Renlaza.ASMS.Data.Context.BaseContext}" />
    public class FieldOpenedDataDAO : BaseDAO<FieldOpenedDataInfo, Context.BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldOpenedDataDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public FieldOpenedDataDAO(Context.BaseContext context) : base(context)
        {

        }

        /// <summary>
        /// Deletes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(PolicyType.Data)]
        public override void Delete(FieldOpenedDataInfo item)
        {

            // Local searches only entities already tracked by this context, with no database
            // query, matching on the composite of FieldId, ItemId and Type; when nothing is
            // tracked the caller's own instance is used, so it must carry those key values.
            var result = context
                             .FieldOpenedData
                             .Local
                             .FirstOrDefault(x => x.FieldId == item.FieldId && x.ItemId == item.ItemId && x.Type == item.Type)
                           ?? item;

            // Setting the state attaches an untracked instance if needed; marking a second
            // instance with the same key while another is tracked would conflict, which is why the
            // tracked copy is looked up first.
            context.Entry(result).State = System.Data.Entity.EntityState.Deleted;

            // The DELETE is only issued here; until then the row is merely marked in the change
            // tracker.
            context.SaveChanges();

        }

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(PolicyType.Data)]
        public override void Update(FieldOpenedDataInfo item)
        {
            // Same tracked-instance lookup as in Delete, so the update never attaches a second
            // object with the same key alongside a tracked one.
            var result = context
                             .FieldOpenedData
                             .Local
                             .FirstOrDefault(x => x.FieldId == item.FieldId && x.ItemId == item.ItemId && x.Type == item.Type);

            if (result != null)
            {
                // SetValues copies the incoming scalar property values onto the tracked entity, so
                // only properties whose values differ are marked changed.
                context.Entry(result).CurrentValues.SetValues(item);
            }
            else
            {
                // No tracked copy exists, so the caller's instance itself is attached.
                result = item;
                // Marking the whole entity Modified makes every property part of the UPDATE, so
                // any property left unset on item is written as is.
                context.Entry(result).State = System.Data.Entity.EntityState.Modified;
            }

            // Persists either path; no row is inserted here, so an item whose key is absent in the
            // database is not created.
            context.SaveChanges();
        }

        /// <summary>
        /// Builds the field filter shared by the public list methods and AddbyItem; it stays an
        /// expression tree so the whole condition, including the category subqueries, is translated
        /// to SQL rather than run in memory.
        /// </summary>
        private Expression<Func<FieldInfo, bool>> GeneralClause(RenlazaType type, int? modelId, int? projectId, int? categoryId = null)
        {
            #region Clause

            // Type, model and project are always required to match exactly, so a null modelId or
            // projectId is compared as given rather than ignored.
            Expression<Func<FieldInfo, bool>> clause =
                x => x.Type == type
                            && x.ModelId == modelId
                            && x.ProjectId == projectId;

            // Without a category the base clause is returned unchanged and category membership
            // plays no part.
            if (categoryId.HasValue)
            {
                // A field is kept when it is not excluded for this category and either no other
                // category includes it or this category includes it. Example: field 7 has an
                // Include row only for category 3; with categoryId 5 it is not excluded but is
                // included elsewhere and not in 5, so it is dropped; with categoryId 3 it is kept.
                // A field with no CategoryFields rows passes for every category.
                clause = clause
                    .And(x => !context.CategoryFields.Where(y => y.CategoryId == categoryId.Value && y.Type == MembershipType.Exclude).Select(y => y.FieldId).Contains(x.Id.Value)
                                        && (!context.CategoryFields.Where(y => y.CategoryId != categoryId.Value && y.Type == MembershipType.Include).Select(y => y.FieldId).Contains(x.Id.Value)
                                            || context.CategoryFields.Where(y => y.CategoryId == categoryId.Value && y.Type == MembershipType.Include).Select(y => y.FieldId).Contains(x.Id.Value)));
            }

            // The returned expression is still unevaluated; it runs when a caller applies it to
            // context.Fields.
            return clause;

            #endregion
        }

        /// <summary>
        /// Lists the by item.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="statusId">The status identifier.</param>
        /// <param name="typeConsole">The type console.</param>
        /// <param name="categoryId">The category identifier.</param>
        /// <returns></returns>
        public List<FieldOpenedDataInfo> ListbyItem(int itemId, RenlazaType type, int? modelId, int? projectId, int statusId, RenlazaConsoleType typeConsole, int? categoryId = null)
        {
            // Status-aware view for one item: fields come from GeneralClause, their flags from
            // FieldStatus, and stored values are left-joined so fields without a value still
            // appear.
            return List(GeneralClause(type, modelId, projectId, categoryId), statusId, typeConsole, itemId, type);
        }

        /// <summary>
        /// Lists the by item.
        /// </summary>
        /// <param name="itemIds">The item ids.</param>
        /// <returns>List&lt;FieldOpenedDataInfo&gt;.</returns>
        public List<FieldOpenedDataInfo> ListbyItem(List<int> itemIds)
        {
            // Stays empty if the query throws and HandleException returns.
            var result = new List<FieldOpenedDataInfo>();

            try
            {
                // An unfiltered set of field definitions; the join below restricts it to fields
                // that have values for the given items.
                var fields = context.Fields;

                // Contains on the id list becomes an IN list in SQL; an empty list yields no rows.
                // Type is not filtered, so rows of every type for those items are returned.
                var openData = context.FieldOpenedData.Where(x => itemIds.Contains(x.ItemId.Value));

                // Inner join, so only fields with a stored value appear, sorted by field Order in
                // the database; the first ToList ends the SQL part and the following Select builds
                // the result objects in memory, which avoids constructing the entity type inside
                // the query.
                result = (from fld in fields
                          join data in openData on fld.Id equals data.FieldId
                          orderby fld.Order
                          select new { fld, data })
                              .ToList()
                              .Select(y => new FieldOpenedDataInfo
                              {
                                  FieldId = y.fld.Id,
                                  ItemId = y.data.ItemId,
                                  Type = y.data.Type,
                                  Identifier = y.fld.Identifier,
                                  Name = y.fld.Name,
                                  CatalogId = y.fld.CatalogId,
                                  Description = y.fld.Description,
                                  FieldType = y.fld.FieldType,
                                  Order = y.fld.Order,
                                  StringValue = y.data.StringValue,
                                  IntValue = y.data.IntValue,
                                  DateValue = y.data.DateValue,
                                  BoolValue = y.data.BoolValue,
                                  FloatValue = y.data.FloatValue,
                              })
                              .ToList();
            }
            catch (Exception ex)
            {
                // After handling, execution continues and the method returns result, which is the
                // empty list when the failure came before the assignment.
                ExceptionHandler.HandleException(ex);
            }

            // One entry per stored value, so an item with values for several fields yields several
            // entries.
            return result;
        }

        /// <summary>
        /// Lists the by item.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="categoryId">The category identifier.</param>
        /// <returns></returns>
        public List<FieldOpenedDataInfo> ListbyItem(int itemId, RenlazaType type, int? modelId, int? projectId, int? categoryId = null)
        {
            // Same as the status-aware overload but without FieldStatus, so Mandatory, Visible and
            // Enable are left at their defaults; stored values are still left-joined.
            return List(GeneralClause(type, modelId, projectId, categoryId), itemId, type);
        }

        /// <summary>
        /// Lists the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="statusId">The status identifier.</param>
        /// <param name="typeConsole">The type console.</param>
        /// <param name="categoryId">The category identifier.</param>
        /// <returns></returns>
        public List<FieldOpenedDataInfo> List(RenlazaType type, int? modelId, int? projectId, int statusId, RenlazaConsoleType typeConsole, int? categoryId = null)
        {
            // Lists field definitions with their status flags only; no stored values are read
            // because no item is given.
            return List(GeneralClause(type, modelId, projectId, categoryId), statusId, typeConsole);
        }

        /// <summary>
        /// Lists the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="categoryId">The category identifier.</param>
        /// <returns></returns>
        public List<FieldOpenedDataInfo> List(RenlazaType type, int? modelId, int? projectId, int? categoryId = null)
        {
            // Plain field definitions chosen by GeneralClause, without status flags or values.
            return List(GeneralClause(type, modelId, projectId, categoryId));
        }

        /// <summary>
        /// Lists the by item.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public List<FieldOpenedDataInfo> ListbyItem(int itemId, RenlazaType type)
        {
            // Stays empty if the query throws and HandleException returns.
            var result = new List<FieldOpenedDataInfo>();

            try
            {
                // Filters on both item and type, so values stored for the same item under another
                // type are not included.
                var openData = context
                                  .FieldOpenedData
                                  .Where(x => x.ItemId == itemId && x.Type == type);

                // The join below limits these definitions to fields that have a value row for this
                // item and type.
                var fields = context.Fields;

                // Inner join, so fields without a stored value are omitted; there is no orderby,
                // so the database decides the row order.
                result = (from data in openData
                          join field in fields on data.FieldId equals field.Id
                          select new { data, field.Name, field.FieldType, field.Order, field.CatalogId })
                    .ToList()
                    .Select(y => new FieldOpenedDataInfo
                    {
                        FieldId = y.data.FieldId,
                        ItemId = y.data.ItemId,
                        Type = y.data.Type,
                        Name = y.Name,
                        CatalogId = y.CatalogId,
                        FieldType = y.FieldType,
                        Order = y.Order,
                        Mandatory = false,
                        Visible = true,
                        Enable = false,
                        StringValue = y.data.StringValue,
                        IntValue = y.data.IntValue,
                        DateValue = y.data.DateValue,
                        BoolValue = y.data.BoolValue,
                        FloatValue = y.data.FloatValue,
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                // The empty or partly built result is returned after handling.
                ExceptionHandler.HandleException(ex);
            }

            // The flags are constants rather than FieldStatus values: every entry comes back
            // visible, not mandatory and not enabled.
            return result;
        }

        /// <summary>
        /// Lists the by item.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="types">The types.</param>
        /// <returns></returns>
        public List<FieldOpenedDataInfo> ListbyItem(int itemId, List<RenlazaType> types)
        {
            // Stays empty if the query throws and HandleException returns.
            var result = new List<FieldOpenedDataInfo>();

            try
            {
                // Type.Value assumes a non-null Type in the expression, but in SQL the Contains
                // becomes an IN test, so rows with a null Type simply do not match; an empty types
                // list matches nothing.
                var openData = context
                                  .FieldOpenedData
                                  .Where(x => x.ItemId == itemId && types.Contains(x.Type.Value));

                // The join below limits these definitions to fields that have a value row of one
                // of the requested types.
                var fields = context.Fields;

                // Same projection as the single-type overload, so one item can yield the same
                // field more than once, once per matching type; row order is not specified.
                result = (from data in openData
                          join field in fields on data.FieldId equals field.Id
                          select new { data, field.Name, field.FieldType, field.Order, field.CatalogId })
                    .ToList()
                    .Select(y => new FieldOpenedDataInfo
                    {
                        FieldId = y.data.FieldId,
                        ItemId = y.data.ItemId,
                        Type = y.data.Type,
                        Name = y.Name,
                        CatalogId = y.CatalogId,
                        FieldType = y.FieldType,
                        Order = y.Order,
                        Mandatory = false,
                        Visible = true,
                        Enable = false,
                        StringValue = y.data.StringValue,
                        IntValue = y.data.IntValue,
                        DateValue = y.data.DateValue,
                        BoolValue = y.data.BoolValue,
                        FloatValue = y.data.FloatValue,
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                // The empty result is returned after handling.
                ExceptionHandler.HandleException(ex);
            }

            // The flags are the same constants as in the single-type overload: visible, not
            // mandatory, not enabled.
            return result;
        }

        /// <summary>
        /// Lists the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="statusId">The status identifier.</param>
        /// <param name="typeConsole">The type console.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private List<FieldOpenedDataInfo> List(Expression<Func<FieldInfo, bool>> filter, int statusId,
            RenlazaConsoleType typeConsole, int itemId, RenlazaType type)
        {
            // Stays empty if the query throws and HandleException returns.
            var result = new List<FieldOpenedDataInfo>();

            try
            {
                // Applies the caller's filter, typically from GeneralClause, on the database side.
                var fields = context
                    .Fields
                    .Where(filter);

                // Only status rules for the given status and console type take part.
                var stats = context
                    .FieldStatus
                    .Where(sta => sta.StatusId == statusId && sta.ConsoleType == typeConsole);

                // Inner join on field id: a field with no FieldStatus row for this status and
                // console is dropped entirely, even if it has a stored value; two matching status
                // rows would duplicate it.
                var query = from fld in fields
                            join sta in stats on fld.Id equals sta.FieldId
                            select new
                            {
                                fld.Id,
                                fld.Identifier,
                                fld.Name,
                                fld.Description,
                                fld.FieldType,
                                fld.Order,
                                fld.CatalogId,
                                sta.Mandatory,
                                sta.Visible,
                                sta.Enable,
                            };

                // Values of the one item and type whose fields are being listed.
                var openData = context.FieldOpenedData.Where(x =>
                                                                           x.ItemId == itemId &&
                                                                           x.Type == type);

                // Left join through DefaultIfEmpty: a field with no stored value still appears,
                // and the data columns come back null from SQL, so ItemId, Type and all the values
                // are null. Example: fields A and B both pass the status join, only A has a value;
                // the result has A with its value and B with ItemId null.
                result = (from fld in query
                          join data in openData on
                              fld.Id equals data.FieldId
                              into openFld
                          from data in openFld.DefaultIfEmpty()
                          orderby fld.Order
                          select new { fld, data.ItemId, data.Type, data.StringValue, data.IntValue, data.DateValue, data.BoolValue, data.FloatValue })
                                .ToList()
                                .Select(x => new FieldOpenedDataInfo
                                {
                                    FieldId = x.fld.Id,
                                    ItemId = x.ItemId,
                                    Type = x.Type,
                                    Identifier = x.fld.Identifier,
                                    Name = x.fld.Name,
                                    CatalogId = x.fld.CatalogId,
                                    Description = x.fld.Description,
                                    FieldType = x.fld.FieldType,
                                    Order = x.fld.Order,
                                    Mandatory = x.fld.Mandatory,
                                    Visible = x.fld.Visible,
                                    Enable = x.fld.Enable,
                                    StringValue = x.StringValue,
                                    IntValue = x.IntValue,
                                    DateValue = x.DateValue,
                                    BoolValue = x.BoolValue,
                                    FloatValue = x.FloatValue,
                                })
                                .ToList();
            }
            catch (Exception ex)
            {
                // The empty result is returned after handling.
                ExceptionHandler.HandleException(ex);
            }

            // Ordered by field Order in the database; fields that share an Order value come in no
            // fixed order.
            return result;
        }

        /// <summary>
        /// Lists the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="statusId">The status identifier.</param>
        /// <param name="typeConsole">The type console.</param>
        /// <returns></returns>
        private List<FieldOpenedDataInfo> List(Expression<Func<FieldInfo, bool>> filter, int statusId, RenlazaConsoleType typeConsole)
        {
            // Stays empty if the query throws and HandleException returns.
            var result = new List<FieldOpenedDataInfo>();

            try
            {
                // Applies the caller's filter on the database side.
                var fields = context
                    .Fields
                    .Where(filter);

                // Only status rules for the given status and console type take part.
                var stats = context
                    .FieldStatus
                    .Where(sta => sta.StatusId == statusId && sta.ConsoleType == typeConsole);

                // Inner join on field id, so a field without a matching status row is left out.
                var query = from fld in fields
                            join sta in stats on fld.Id equals sta.FieldId
                            select new
                            {
                                fld.Id,
                                fld.Identifier,
                                fld.Name,
                                fld.Description,
                                fld.FieldType,
                                fld.Order,
                                fld.CatalogId,
                                sta.Mandatory,
                                sta.Visible,
                                sta.Enable,
                            };

                // Only definitions and flags are mapped; ItemId, Type and all value properties
                // keep their defaults. Unlike the other overloads, sorting by Order happens in
                // memory after the query has run.
                result = query.ToList()
                                .Select(y => new FieldOpenedDataInfo
                                {
                                    FieldId = y.Id,
                                    Identifier = y.Identifier,
                                    Name = y.Name,
                                    CatalogId = y.CatalogId,
                                    Description = y.Description,
                                    FieldType = y.FieldType,
                                    Order = y.Order,
                                    Mandatory = y.Mandatory,
                                    Visible = y.Visible,
                                    Enable = y.Enable,
                                })
                                .OrderBy(x => x.Order)
                                .ToList();
            }
            catch (Exception ex)
            {
                // The empty result is returned after handling.
                ExceptionHandler.HandleException(ex);
            }

            // One entry per field that has a status rule; no stored data is involved.
            return result;
        }

        /// <summary>
        /// Lists the items.
        /// </summary>
        /// <param name="itemIds">The item ids.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public List<FieldOpenedDataInfo> ListbyItems(int[] itemIds, RenlazaType type)
        {
            // The filter that always returns true passes every field definition, so only the item
            // ids and type decide which rows come back.
            return List((fld) => true, itemIds, type);
        }

        /// <summary>
        /// Lists the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="itemIds">The item ids.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private List<FieldOpenedDataInfo> List(Expression<Func<FieldInfo, bool>> filter, int[] itemIds, RenlazaType type)
        {
            // Stays empty if the query throws and HandleException returns.
            var result = new List<FieldOpenedDataInfo>();

            try
            {
                // Applies the caller's filter on the database side.
                var fields = context.Fields.Where(filter);

                // The array Contains becomes an IN list in SQL; an empty array yields no rows.
                var openData = context.FieldOpenedData.Where(x =>
                                                                     itemIds.Contains(x.ItemId.Value) &&
                                                                     x.Type == type);

                // Inner join, so only stored values appear, one entry per item and field, sorted
                // by field Order; entries of different items are interleaved by that order rather
                // than grouped by item.
                result = (from fld in fields
                          join data in openData on fld.Id equals data.FieldId
                          orderby fld.Order
                          select new { fld, data })
                              .ToList()
                              .Select(y => new FieldOpenedDataInfo
                              {
                                  FieldId = y.fld.Id,
                                  ItemId = y.data.ItemId,
                                  Type = y.data.Type,
                                  Identifier = y.fld.Identifier,
                                  Name = y.fld.Name,
                                  CatalogId = y.fld.CatalogId,
                                  Description = y.fld.Description,
                                  FieldType = y.fld.FieldType,
                                  Order = y.fld.Order,
                                  StringValue = y.data.StringValue,
                                  IntValue = y.data.IntValue,
                                  DateValue = y.data.DateValue,
                                  BoolValue = y.data.BoolValue,
                                  FloatValue = y.data.FloatValue,
                              })
                              .ToList();
            }
            catch (Exception ex)
            {
                // The empty result is returned after handling.
                ExceptionHandler.HandleException(ex);
            }

            // Status flags are not read here, so Mandatory, Visible and Enable keep their
            // defaults.
            return result;
        }

        /// <summary>
        /// Lists the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private List<FieldOpenedDataInfo> List(Expression<Func<FieldInfo, bool>> filter, int itemId, RenlazaType type)
        {
            // Stays empty if the query throws and HandleException returns.
            var result = new List<FieldOpenedDataInfo>();

            try
            {
                // Applies the caller's filter on the database side.
                var fields = context.Fields.Where(filter);

                // Values of the one item and type whose fields are being listed.
                var openData = context.FieldOpenedData.Where(x =>
                                                                     x.ItemId == itemId &&
                                                                     x.Type == type);

                // Left join: every filtered field appears once for its value row, with ItemId,
                // Type and all values null when the item has none, sorted by field Order in the
                // database.
                result = (from fld in fields
                          join data in openData on fld.Id equals data.FieldId into d
                          from data in d.DefaultIfEmpty()
                          orderby fld.Order
                          select new { fld, data.ItemId, data.Type, data.StringValue, data.IntValue, data.DateValue, data.BoolValue, data.FloatValue })
                              .ToList()
                              .Select(y => new FieldOpenedDataInfo
                              {
                                  FieldId = y.fld.Id,
                                  ItemId = y.ItemId,
                                  Type = y.Type,
                                  Identifier = y.fld.Identifier,
                                  Name = y.fld.Name,
                                  CatalogId = y.fld.CatalogId,
                                  Description = y.fld.Description,
                                  FieldType = y.fld.FieldType,
                                  Order = y.fld.Order,
                                  StringValue = y.StringValue,
                                  IntValue = y.IntValue,
                                  DateValue = y.DateValue,
                                  BoolValue = y.BoolValue,
                                  FloatValue = y.FloatValue,
                              })
                              .ToList();
            }
            catch (Exception ex)
            {
                // The empty result is returned after handling.
                ExceptionHandler.HandleException(ex);
            }

            // Status flags are not read here, so Mandatory, Visible and Enable keep their
            // defaults.
            return result;
        }

        /// <summary>
        /// Lists the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        private List<FieldOpenedDataInfo> List(Expression<Func<FieldInfo, bool>> filter)
        {
            // Stays empty if the query throws and HandleException returns.
            var result = new List<FieldOpenedDataInfo>();

            try
            {
                // Sorted in SQL before materialising, then mapped in memory; no item data or
                // status rules are read, so ItemId, Type and values stay at their defaults.
                result = context
                          .Fields
                          .Where(filter)
                          .OrderBy(x => x.Order)
                          .ToList()
                          .Select(y => new FieldOpenedDataInfo
                          {
                              FieldId = y.Id,
                              Identifier = y.Identifier,
                              Name = y.Name,
                              CatalogId = y.CatalogId,
                              Description = y.Description,
                              FieldType = y.FieldType,
                              Order = y.Order,
                          })
                          .ToList();
            }
            catch (Exception ex)
            {
                // The empty result is returned after handling.
                ExceptionHandler.HandleException(ex);
            }

            // One entry per field definition that matches the filter.
            return result;
        }

        /// <summary>
        /// Adds the by item.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="categoryId">The category identifier.</param>
        public void AddbyItem(int itemId, RenlazaType type, int? projectId, int? modelId, int? categoryId = null)
        {
            // Note the argument order: projectId comes before modelId here, while GeneralClause
            // takes modelId first; the call below passes them in GeneralClause's order.
            try
            {
                // Only field ids are read from the database; each becomes a new row for the item
                // and type with all values unset. The final Select is deferred and runs when
                // AddRange enumerates it.
                var listDataInfos = context
                                        .Fields
                                        .Where(GeneralClause(type, modelId, projectId, categoryId))
                                        .Select(s => s.Id)
                                        .ToList()
                                        .Select(y => new FieldOpenedDataInfo
                                        {
                                            FieldId = y,
                                            ItemId = itemId,
                                            Type = type,
                                        });

                // Adds every row in one call; no check is made for rows that already exist for the
                // item, type and field.
                context.FieldOpenedData.AddRange(listDataInfos);
                // Inserts all rows in one save; a matching clause with no fields results in no
                // rows and nothing to save.
                context.SaveChanges();
            }
            catch (Exception ex)
            {
                // On failure nothing is returned; the exception goes only to HandleException.
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Deletes the by item.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        public void DeletebyItem(int itemId, RenlazaType type)
        {
            // RemoveRange enumerates the query, so matching rows are loaded into the context first
            // and then marked deleted.
            try
            {
                // Only rows of the given type are removed; values stored for the same item under
                // other types remain.
                context
                    .FieldOpenedData
                    .RemoveRange(context.FieldOpenedData
                                        .Where(x => x.ItemId == itemId && x.Type == type));
                // Issues the deletes; if no rows match, nothing is changed.
                context.SaveChanges();
            }
            catch (Exception ex)
            {
                // On failure nothing is returned; the exception goes only to HandleException.
                ExceptionHandler.HandleException(ex);
            }
        }
    }
}
