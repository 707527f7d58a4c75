// Stand-in for Rebex.Mail.MailPriority (Rebex); the values are those of X-Priority.
namespace Rebex.Mail
{
    /// <summary>
    /// Prioridad de un mensaje.
    /// </summary>
    public enum MailPriority
    {
        /// <summary>
        /// La mas alta (1).
        /// </summary>
        Highest = 1,

        /// <summary>
        /// Alta (2).
        /// </summary>
        High,

        /// <summary>
        /// Normal (3).
        /// </summary>
        Normal,

        /// <summary>
        /// Baja (4).
        /// </summary>
        Low,

        /// <summary>
        /// La mas baja (5).
        /// </summary>
        Lowest
    }
}
