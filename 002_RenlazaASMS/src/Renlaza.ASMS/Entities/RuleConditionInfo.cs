/*
 * SearchCondition subtype whose second constructor passes a given condition and itself to
 * Generic.CopyValues.
 */
using Renlaza.Common;
namespace Renlaza.ASMS.Entities
{
    public class RuleConditionInfo : SearchCondition
    {
        public RuleConditionInfo()
        {

        }
        public RuleConditionInfo(SearchCondition condition)
        {
            Generic.CopyValues(condition, this);
        }

    }
}
