namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="TimeSlaClosedInfo" /> class.
    /// </summary>
    public class TimeSlaClosedInfo : TimeSlaInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="TimeSlaClosedInfo"/> class.
        /// </summary>
        public TimeSlaClosedInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="TimeSlaClosedInfo"/> class.
        /// </summary>
        public TimeSlaClosedInfo(TimeSlaInfo item)
        {
            // Closed form that adds no members. After the base constructor, CopyValues with item
            // supplies its values.
            item.CopyValues(this);
        }
    }

    /// <summary>
    /// defines the <see cref="TimeSlaOpenedInfo" /> class.
    /// </summary>
    public class TimeSlaOpenedInfo : TimeSlaInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="TimeSlaOpenedInfo"/> class.
        /// </summary>
        public TimeSlaOpenedInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="TimeSlaOpenedInfo"/> class.
        /// </summary>
        public TimeSlaOpenedInfo(TimeSlaInfo item)
        {
            // Open counterpart of TimeSlaClosedInfo. It is filled the same way and differs only by
            // runtime type.
            item.CopyValues(this);
        }
    }
}
