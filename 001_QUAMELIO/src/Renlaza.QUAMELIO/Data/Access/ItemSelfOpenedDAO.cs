using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Defines operations of ItemSelfOpenedInfo
    /// </summary>
    public class ItemSelfOpenedDAO : RelationDAO<ItemSelfOpenedInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelfOpenedDAO"/> class.
        /// </summary>
        public ItemSelfOpenedDAO(QUAMELIOContext context) : base(context) { }
    }
}
