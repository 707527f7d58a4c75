using System;

namespace Renlaza.CMDB.Entities
{
    /// <summary>
    ///  Entidad CMDB
    /// </summary>
    [Serializable]
    public class CIOpenedInfo : CIInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CIOpenedInfo"/> class.
        /// </summary>
        public CIOpenedInfo()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CIOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public CIOpenedInfo(CIInfo item)
            : base()
        {
            // base() runs CIInfo's constructor first, so its defaults are already in place when
            // this call writes into the new instance.
            ASMS.Entities.Generic.CopyValues<CIOpenedInfo, CIInfo>(item, this);
        }
    }
}
