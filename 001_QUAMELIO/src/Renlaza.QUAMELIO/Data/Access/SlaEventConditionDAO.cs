/*
 * Reads and deletes EventConditionInfo rows through the shared context, either one row by id
 * through the base class or all conditions of one parent event at once. Listing joins each
 * condition to InterfaceBuiltins by FieldId, so a matched builtin's Resource text replaces the
 * condition's stored field name.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase para administrar los datos de la entidad EventConditionInfo
    /// </summary>
    public class EventConditionDAO : BaseDAO<EventConditionInfo, QUAMELIOContext>
    {
        public EventConditionDAO(QUAMELIOContext context) : base(context)
        {
        }

        /// <summary>
        /// Método para borrar un registro
        /// </summary>
        /// <param name="id">Id del registro a borrar</param>
        public void Delete(int id)
        {
            // Only the id is set on the object passed to the base delete.
            base.Delete(new EventConditionInfo() { Id = id });
        }

        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.FIRST)]
        public List<EventConditionInfo> ListbyEvent(int eventId)
        {
            // This is a left outer join: join into plus DefaultIfEmpty keeps conditions whose
            // FieldId has no match in InterfaceBuiltins, and for those the selected SelectMember
            // and Resource come back null.
            var result = from a in context.EventConditions
                         join c in context.InterfaceBuiltins on a.FieldId equals c.Id into b
                         from m in b.DefaultIfEmpty()
                         where a.ParentId == eventId
                         select new
                         {
                             x = a,
                             m.SelectMember,
                             m.Resource
                         };

            // AsEnumerable moves the rest into memory so plain entity objects can be built. For
            // example, a condition matched to a builtin with a Resource gets that text as
            // FieldName, while an unmatched one keeps its own stored FieldName.
            return result.AsEnumerable().Select(z => new EventConditionInfo()
                        {
                            Id = z.x.Id,
                            ParentId = z.x.ParentId,
                            TableId = z.x.TableId,
                            FieldId = z.x.FieldId,
                            FieldType = z.x.FieldType,
                            FieldName = z.Resource != null ? z.Resource : z.x.FieldName,
                            OperatorId = z.x.OperatorId,
                            OperatorName = z.x.OperatorName,
                            Value = z.x.Value,
                            ValueName = z.x.ValueName,
                            FieldValue = z.x.FieldValue,
                            OperatorValue = z.x.OperatorValue,
                            ConditionType = z.x.ConditionType,
                            Table2Id = z.x.Table2Id,
                            Field2Id = z.x.Field2Id,
                            Field2Name = z.x.Field2Name,
                            Field2Value = z.x.Field2Value,
                            FunctionId = z.x.FunctionId,
                            FunctionName = z.x.FunctionName,
                            FunctionValue = z.x.FunctionValue,
                            Value2 = z.x.Value2,
                            Value2Name = z.x.Value2Name
                        })
                        .ToList();
        }

        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.FIRST)]
        public void DeletebyEvent(int eventId)
        {
            // Removes every condition whose ParentId equals eventId and saves at once, so the
            // removal is committed within this call. If no rows match, nothing is removed.
            context.EventConditions.RemoveRange(context.EventConditions.Where(x => x.ParentId == eventId));
            context.SaveChanges();
        }
    }
}
