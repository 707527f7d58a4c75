/*
 * Reads and deletes a rule's conditions, matched by ParentId rather than by a rule key. ListbyRule
 * left-joins each condition to InterfaceBuiltins on FieldId and copies the stored columns into new
 * RuleConditionInfo objects sorted by Id. DeletebyRule removes all of a rule's conditions and
 * saves immediately.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    public class RuleConditionDAO : BaseDAO<RuleConditionInfo, BaseContext>
    {
        public RuleConditionDAO(BaseContext context)
            : base(context)
        {
        }

        public void Delete(int id)
        {
            // Passes a new instance that holds only the key, so the remaining fields keep their
            // defaults.
            Delete(new RuleConditionInfo { Id = id });
        }

        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<RuleConditionInfo> ListbyRule(int ruleId)
        {
            // DefaultIfEmpty makes this a left join, so a condition whose FieldId matches no
            // InterfaceBuiltins row is still returned.
            var list = from a in context.RuleConditions.Where(x => x.ParentId == ruleId)
                       join c in context.InterfaceBuiltins
                        on a.FieldId equals c.Id into gj
                       from m in gj.DefaultIfEmpty()
                       select new { x = a, Member = m.SelectMember, Resource = m.Resource };

            // Sorting by Id happens in the query before ToList, and the copy of each row into a
            // fresh RuleConditionInfo then runs in memory.
            var result = list.OrderBy(x => x.x.Id).ToList().Select(z => new RuleConditionInfo
            {
                Id = z.x.Id,
                ConditionType = z.x.ConditionType,
                ParentId = z.x.ParentId,
                TableId = z.x.TableId,
                Table2Id = z.x.Table2Id,
                FieldId = z.x.FieldId,
                Field2Id = z.x.Field2Id,
                Label = z.x.Label,
                FieldType = z.x.FieldType,
                FieldName = z.x.FieldName,
                Field2Name = z.x.Field2Name,
                OperatorId = z.x.OperatorId,
                OperatorName = z.x.OperatorName,
                OperatorValue = z.x.OperatorValue,
                Value = z.x.Value,
                ValueName = z.x.ValueName,
                FieldValue = z.x.FieldValue,
                Field2Value = z.x.Field2Value,
                FunctionId = z.x.FunctionId,
                FunctionName = z.x.FunctionName,
                FunctionValue = z.x.FunctionValue,
                Value2 = z.x.Value2,
                Value2Name = z.x.Value2Name,
            });

            return result.ToList();
        }

        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void DeletebyRule(int ruleId)
        {
            // Every condition with this ParentId is removed. If there are none, SaveChanges still
            // runs on the context.
            context.RuleConditions.RemoveRange(context.RuleConditions.Where(x => x.ParentId == ruleId));
            context.SaveChanges();
        }
    }
}
