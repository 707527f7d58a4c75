using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Implemetacion concreta para el acceso a datos de la entidad campo dato tercero
    /// </summary>
    public class FieldClosedDataDAO : BaseDAO<FieldClosedDataInfo, Context.BaseContext>
    {
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="context">Contexto base</param>
        public FieldClosedDataDAO(Context.BaseContext context)
            : base(context)
        {
        }

        #region Metodos Publicos

        /// <summary>
        /// Lista los campos dato tercero de un ítem
        /// </summary>
        /// <param name="itemId">Identificador del ítem</param>
        /// <param name="type">Tipo de ítem</param>
        /// <returns>Lista de campos dato tercero</returns>
        public List<FieldClosedDataInfo> ListbyItem(int itemId, RenlazaType type)
        {
            // Results are sorted by the field's Order, not by when the values were stored.
            return List(x => x.ItemId == itemId && x.Type == type).OrderBy(x => x.Order).ToList();
        }

		/// <summary>
		/// Lista los campos dato tercero de un ítem multiple
		/// </summary>
		/// <param name="itemId">Identificador del ítem</param>
		/// <param name="types">Tipos de ítem</param>
		/// <returns>Lista de campos dato tercero</returns>
        public List<FieldClosedDataInfo> ListbyItem(int itemId, List<RenlazaType> types)
        {
            // An empty types list matches no rows. Type is read through Value, so it is assumed to
            // hold a value inside the query.
            return List(x => x.ItemId == itemId && types.Contains(x.Type.Value)).OrderBy(x => x.Order).ToList();
        }

        /// <summary>
        /// Lista todos los valores de los campos dato tercero de una lista de items
        /// </summary>
        /// <param name="itemIds">Lista de identificadores del ítem</param>
        /// <param name="type">Tipo de ítem</param>
        /// <returns>Lista de campos dato tercero</returns>
        public List<FieldClosedDataInfo> ListbyItems(int[] itemIds, RenlazaType type)
        {
            // An empty itemIds array matches no rows, and results from all items are mixed
            // together in Order order.
            return List(x => itemIds.Contains(x.ItemId.Value) && x.Type == type).OrderBy(x => x.Order).ToList();
        }

        /// <summary>
        /// Retorna los campos tipo dato tercero y sus valores asociados a un CI
        /// </summary>
        /// <param name="itemId">Identificador del item</param>
        /// <param name="type">Tipo del item</param>
        /// <param name="modelId">Identificador de la plantilla</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="statusId">Identificador del estado</param>
        /// <param name="typeConsole">Tipo de consola</param>
        /// <param name="categoryId">Identificador de la categoria</param>
        /// <returns>Lista de campos dato tercero</returns>
        public List<FieldClosedDataInfo> ListbyItem(int itemId, RenlazaType type, int? modelId, int? projectId, int statusId, RenlazaConsoleType typeConsole, int? categoryId = null)
        {
            // The same type filters the field definitions and the stored values, so values saved
            // under another type are never paired.
            return List(GeneralClause(type, modelId, projectId, categoryId), statusId, typeConsole, itemId, type);
        }

        #endregion

        #region Metodos Privados

        private List<FieldClosedDataInfo> List(Expression<Func<FieldInfo, bool>> filter, int statusId, RenlazaConsoleType typeConsole, int itemId, RenlazaType type)
        {
            var fields = context.Fields.Where(filter);
            var status = context.FieldStatus.Where(sta => sta.StatusId == statusId && sta.ConsoleType == typeConsole);

            // This is an inner join, so fields with no FieldStatus row for this status and console
            // are left out. If several status rows match one field, that field repeats.
            var characteristics = fields.Join(status, fld => fld.Id, sta => sta.FieldId, (fld, sta) =>
                new
                {
                    Id = fld.Id,
                    Identifier = fld.Identifier,
                    Name = fld.Name,
                    Description = fld.Description,
                    FieldType = fld.FieldType,
                    Order = fld.Order,
                    CatalogId = fld.CatalogId,
                    Mandatory = sta.Mandatory,
                    Visible = sta.Visible,
                    Enable = sta.Enable
                });

            var values = context.FieldClosedData.Where(x => x.ItemId == itemId && x.Type == type);

            // GroupJoin with DefaultIfEmpty is a left outer join. Every configured field appears
            // even when the item has no stored value, and then ItemId, Type and all value columns
            // come back null. A field with several stored rows for the item yields one result per
            // row.
            var result = characteristics.GroupJoin(values, fld => fld.Id, data => data.FieldId, (fld, data) =>
                new
                {
                    fld = fld,
                    data = data.DefaultIfEmpty()
                }).SelectMany(z => z.data.Select(y =>
                    new
                    {
                        fld = z.fld,
                        ItemId = y.ItemId,
                        Type = y.Type,
                        StringValue = y.StringValue,
                        IntValue = y.IntValue,
                        DateValue = y.DateValue,
                        BoolValue = y.BoolValue,
                        FloatValue = y.FloatValue
                    })).OrderBy(x => x.fld.Order).ToList().Select(y=>
                    new FieldClosedDataInfo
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
                        Mandatory = y.fld.Mandatory,
                        Visible = y.fld.Visible,
                        Enable = y.fld.Enable,
                        StringValue = y.StringValue,
                        IntValue = y.IntValue,
                        DateValue = y.DateValue,
                        BoolValue = y.BoolValue,
                        FloatValue = y.FloatValue
                    }
                    );
            return result.ToList();
        }

        private Expression<Func<FieldInfo, bool>> GeneralClause(RenlazaType type, int? modelId, int? projectId, int? categoryId = null)
        {
            Expression<Func<FieldInfo, bool>> general = x => (x.Type == type && x.ModelId == modelId && x.ProjectId == projectId);

            if (categoryId.HasValue)
            {
                // A field is dropped if this category excludes it. A field that some other
                // category includes is kept only if this category includes it too. Fields with no
                // include rule in any category stay visible.
                general = general.And(x => !context.CategoryFields.Where(y => y.CategoryId == categoryId.Value && y.Type == MembershipType.Exclude).Select(y => y.FieldId).Contains(x.Id.Value)
                                           && (!context.CategoryFields.Where(y => y.CategoryId != categoryId.Value && y.Type == MembershipType.Include).Select(y => y.FieldId).Contains(x.Id.Value)
                                               || context.CategoryFields.Where(y => y.CategoryId == categoryId.Value && y.Type == MembershipType.Include).Select(y => y.FieldId).Contains(x.Id.Value)));
            }
            return general;
        }

        #endregion
    }
}
