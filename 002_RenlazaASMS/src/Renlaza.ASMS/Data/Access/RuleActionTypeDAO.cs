/*
 * Lists the action types that apply to one item type, using the RuleActionTypeTables mapping.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    public class RuleActionTypeDAO : BaseDAO<RuleActionTypeInfo, BaseContext>
    {
        public RuleActionTypeDAO(BaseContext context)
            : base(context)
        {
        }

        public List<RuleActionTypeInfo> ListbyType(RenlazaType type)
        {
            // Contains is a membership test, so a type mapped twice still appears once and an
            // unmapped type is excluded.
            return List(x => context.RuleActionTypeTables.Where(y => y.ItemType == type).Select(y => y.ActionTypeId).Contains(x.Id));
        }
    }
}
