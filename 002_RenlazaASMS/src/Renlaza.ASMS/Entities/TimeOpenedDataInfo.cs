using Renlaza.ASMS.Util;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que representa los DataInfo segun el TimeOpenedInfo.
    /// </summary>
    public class TimeOpenedDataInfo : TimeDataInfo
    {
        public TimeOpenedDataInfo() : base() { }

        /// <summary>
        /// Constructor que copio el valor del TimeDataInfo a TimeOpenedDataInfo.
        /// </summary>
        /// <param name="item">TimeDataInfo a copiar en el TimeOpenedDataInfo.</param>
        public TimeOpenedDataInfo(TimeDataInfo item) : base()
        {
            // base() runs before this body, so values copied from item overwrite whatever the base
            // constructor set.
            Generic.CopyValues<TimeOpenedDataInfo, TimeDataInfo>(item, this, null);
        }
    }
}
