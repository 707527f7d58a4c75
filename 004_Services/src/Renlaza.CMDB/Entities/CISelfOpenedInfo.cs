namespace Renlaza.CMDB.Entities
{
    using Renlaza.ASMS.Entities;
    using System;

    /// <summary>
    /// Class CISelfOpenedInfo.
    /// </summary>
    [Serializable]
    public class CISelfOpenedInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CISelfOpenedInfo"/> class.
        /// </summary>
        public CISelfOpenedInfo()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CISelfOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public CISelfOpenedInfo(RelationInfo item)
            : base()
        {
            // The RelationInfo constructor runs before this call, so whatever it initializes is in
            // place before values from item are applied.
            ASMS.Entities.Generic.CopyValues<CISelfOpenedInfo, RelationInfo>(item, this);
        }
    }
}
