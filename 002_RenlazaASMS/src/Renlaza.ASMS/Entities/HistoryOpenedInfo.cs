/*
 * HistoryInfo subtype built either empty or by passing an existing HistoryInfo and itself to
 * Generic.CopyValues.
 */
using Renlaza.Common;
namespace Renlaza.ASMS.Entities
{
    public class HistoryOpenedInfo : HistoryInfo
    {

        public HistoryOpenedInfo()
        {

        }
        public HistoryOpenedInfo(HistoryInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
