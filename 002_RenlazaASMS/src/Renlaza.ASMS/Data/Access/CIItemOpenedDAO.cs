/*
 * Provides data access for CIItemOpenedInfo records; every operation comes from RelationDAO, and
 * the constructor only hands the context to it.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Data.Entity;

namespace Renlaza.ASMS.Data.Access
{
    public class CIItemOpenedDAO : RelationDAO<CIItemOpenedInfo, BaseContext>
    {
        public CIItemOpenedDAO(BaseContext context)
            : base(context) { }
    }

}
