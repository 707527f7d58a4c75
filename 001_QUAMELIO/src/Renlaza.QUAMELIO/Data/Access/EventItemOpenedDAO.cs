namespace Renlaza.QUAMELIO.Data.Access
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity;
    using System.Linq.Expressions;
    using Renlaza.QUAMELIO.Entities;
    using ASMS;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.QUAMELIO.Data.Context;

    /// <summary>
    /// Access DB class for the Event Item Opened relation
    /// </summary>
    public class EventItemOpenedDAO : RelationDAO<EventItemOpenedInfo, QUAMELIOContext>
    {
        #region Constructor

        /// <summary>
        /// Constructor with context
        /// </summary>
        /// <param name="context">DB context</param>
        public EventItemOpenedDAO(QUAMELIOContext context) : base(context)
        {     
        }

        #endregion
    }
}
