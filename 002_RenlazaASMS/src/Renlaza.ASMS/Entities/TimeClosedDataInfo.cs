/*
 * TimeDataInfo subtype whose second constructor passes an existing item and itself to
 * Generic.CopyValues.
 */
using Renlaza.Common;
namespace Renlaza.ASMS.Entities
{
    public class TimeClosedDataInfo : TimeDataInfo
    {
        public TimeClosedDataInfo()
        {

        }
        public TimeClosedDataInfo(TimeDataInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
