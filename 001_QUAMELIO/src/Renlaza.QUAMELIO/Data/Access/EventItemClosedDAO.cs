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
    /// Access DB class for the Event Item Closed relation
    /// </summary>
    public class EventItemClosedDAO : RelationDAO<EventItemClosedInfo, QUAMELIOContext>
    {
        #region Constructor

        /// <summary>
        /// Constructor with context
        /// </summary>
        /// <param name="context">DB context</param>
        public EventItemClosedDAO(QUAMELIOContext context) : base(context)
        {     
        }

        #endregion
    }
}
