using System;

namespace Renlaza.QUAMELIO.Exceptions
{
    /// <summary>
    /// InnerException is always set to an exception with an empty message, so it is never null.
    /// </summary>
    [Serializable]
    public class CalendarException : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarException"/> class.
        /// </summary>
        /// <param name="strReason">String Reason.</param>
        public CalendarException(string strReason) : base(strReason, new Exception(""))
        {
        }

        #endregion
    }
}
