namespace Renlaza.QUAMELIO.Data.Access
{
    using Renlaza.QUAMELIO.Data.Context;
    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Access to ServiceOpended in database
    /// </summary>
    public partial class ServiceOpenedDAO : ServiceDAO<ServiceOpenedInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceOpenedDAO" /> class.
        /// </summary>
        /// <param name="context">Context is not null</param>
        public ServiceOpenedDAO(QUAMELIOContext context) : base(context)
        {
        }
    }
}
