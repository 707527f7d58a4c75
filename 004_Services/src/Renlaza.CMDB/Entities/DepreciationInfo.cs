using System;

namespace Renlaza.CMDB.Entities
{
    /// <summary>
    /// Class DepreciationInfo.
    /// </summary>
    public class DepreciationInfo
    {
        /// <summary>
        /// Gets or sets the final date.
        /// </summary>
        /// <value>The final date.</value>
        public DateTime FinalDate { get; set; }


        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public decimal Value { get; set; }

        /// <summary>
        /// Gets or sets the value total.
        /// </summary>
        /// <value>The value total.</value>
        public decimal ValueTotal { get; set; }

        /// <summary>
        /// Gets or sets the value book.
        /// </summary>
        /// <value>The book value.</value>
        public decimal ValueBook { get; set; }


    }
}
