/*
 * Reads and deletes MailFilterInfo records, with deletion by id and lookup by server and type.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using System.Collections.Generic;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class MailFilterDAO : BaseDAO<MailFilterInfo, QUAMELIOContext>
    {
        /// <inheritdoc />
        public MailFilterDAO(QUAMELIOContext context) : base(context)
        {
        }

        public void Delete(int id)
        {
            // Only Id is set on the entity passed to the base Delete overload.
            this.Delete(new MailFilterInfo() { Id = id });
        }

        public List<MailFilterInfo> List(int serverId, int type)
        {
            // A record is returned only when both ServerId and Type match.
            return this.List(x => x.ServerId == serverId && x.Type == type);
        }
    }
}
