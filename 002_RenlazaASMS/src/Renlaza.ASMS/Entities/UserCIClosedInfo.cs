using Renlaza.Common;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="UserCIClosedInfo" /> class.
    /// </summary>
    public class UserCIClosedInfo : UserCIInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="UserCIClosedInfo"/> class.
        /// </summary>
        public UserCIClosedInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="UserCIClosedInfo"/> class.
        /// </summary>
        public UserCIClosedInfo(UserCIInfo item)
        {
            // Declares no members. The base constructor runs first, then CopyValues with item,
            // whose writes replace base defaults.
            item.CopyValues(this);
        }
    }
}
