/*
 * Provides a data-access class for FolderTypeInfo records; all of its behavior comes from BaseDAO
 * over BaseContext.
 */
using System.Data.Entity;
using System.Linq.Expressions;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common;

namespace Renlaza.ASMS.Data.Access
{
    public class FolderTypeDAO : BaseDAO<FolderTypeInfo, BaseContext>
    {
        /// <summary>
        /// The caller supplies the context, which is passed straight to the base class.
        /// </summary>
        public FolderTypeDAO(BaseContext context)
            : base(context)
        {
        }
    }
}
