namespace Renlaza.CMDB.Entities
{
    using Renlaza.ASMS.Entities;
    using System;

    /// <summary>
    /// Class CISelfClosedInfo.
    /// </summary>
    [Serializable]
    public class CISelfClosedInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CISelfClosedInfo"/> class.
        /// </summary>
        public CISelfClosedInfo()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CISelfClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public CISelfClosedInfo(RelationInfo item)
            : base()
        {
            // The RelationInfo constructor runs before this call, so whatever it initializes is in
            // place before values from item are applied.
            ASMS.Entities.Generic.CopyValues<CISelfClosedInfo, RelationInfo>(item, this);
        }
    }
}
