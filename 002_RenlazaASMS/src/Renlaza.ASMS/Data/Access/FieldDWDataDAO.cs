using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Class FieldDWDataDAO.
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Data.Access.BaseDAO{Renlaza.ASMS.Entities.FieldDWDataInfo, BaseContext}" />
    public class FieldDWDataDAO : BaseDAO<FieldDWDataInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldDWDataDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public FieldDWDataDAO(BaseContext context) : base(context)
        {
        }
    }
}
