/*
 * Extends TimeDataInfo and can be built from an existing instance by copying its values across.
 */
using Renlaza.Common;

namespace Renlaza.ASMS.Entities
{
    public class TimeAllDataInfo : TimeDataInfo
    {
        public TimeAllDataInfo()
        {

        }
        public TimeAllDataInfo(TimeDataInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
