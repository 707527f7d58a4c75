/*
 * Data access for ServiceSelfClosedInfo records, built on RelationDAO over QUAMELIOContext, adding
 * only a constructor that passes the context.
 */
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class ServiceSelfClosedDAO : RelationDAO<ServiceSelfClosedInfo, QUAMELIOContext>
    {
        public ServiceSelfClosedDAO(QUAMELIOContext context) : base(context)
        {
        }
    }
}
