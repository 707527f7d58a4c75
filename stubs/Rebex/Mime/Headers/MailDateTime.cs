// Stand-in for Rebex.Mime.Headers.MailDateTime (Rebex).
using System;

namespace Rebex.Mime.Headers
{
    /// <summary>
    /// Fecha de un mensaje con su zona horaria.
    /// </summary>
    public class MailDateTime
    {
        private readonly DateTimeOffset value;

        internal MailDateTime(DateTimeOffset value)
        {
            this.value = value;
        }

        /// <summary>
        /// Fecha en la hora local.
        /// </summary>
        public DateTime LocalTime => value.LocalDateTime;

        /// <summary>
        /// Fecha con su zona horaria.
        /// </summary>
        public override string ToString() => value.ToString();
    }
}
