using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Defines operations of ItemSelfClosedInfo
    /// </summary>
    public class ItemSelfClosedDAO : RelationDAO<ItemSelfClosedInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelfClosedDAO"/> class.
        /// </summary>
        public ItemSelfClosedDAO(QUAMELIOContext context) : base(context) { }
    }
}
