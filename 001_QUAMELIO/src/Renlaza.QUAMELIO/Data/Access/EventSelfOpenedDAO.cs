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
    /// Access DB class for the Event Self Opened relation
    /// </summary>
    public class EventSelfOpenedDAO : RelationDAO<EventSelfOpenedInfo, QUAMELIOContext>
    {
        #region Constructor

        /// <summary>
        /// Constructor with context
        /// </summary>
        /// <param name="context">DB context</param>
        public EventSelfOpenedDAO(QUAMELIOContext context) : base(context)
        {     
        }

        #endregion
    }
}
