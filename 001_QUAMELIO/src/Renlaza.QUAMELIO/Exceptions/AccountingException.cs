using System;

namespace Renlaza.QUAMELIO.Exceptions
{
    /// <summary>
    /// AccountingException
    /// </summary>
    [Serializable]
    public class AccountingException : Exception
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountingException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="hResult">The h result.</param>
        public AccountingException(string message, int hResult) : base(message)
        {
            // The caller's code is stored in Exception.HResult, so handlers can tell errors apart
            // without parsing the message.
            HResult = hResult;
        }
        #endregion
    }
}
