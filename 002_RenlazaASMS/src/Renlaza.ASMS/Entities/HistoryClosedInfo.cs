/*
 * HistoryInfo subtype whose second constructor passes an existing item and itself to
 * Generic.CopyValues.
 */
using Renlaza.Common;
namespace Renlaza.ASMS.Entities
{
    public class HistoryClosedInfo : HistoryInfo
    {

        public HistoryClosedInfo()
        {

        }
        public HistoryClosedInfo(HistoryInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
