using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    /// <seealso cref="Renlaza.ASMS.Data.Access.BaseDAO{Renlaza.ASMS.Entities.TourUserInfo, Renlaza.ASMS.Data.Context.BaseContext}" />
    public class TourUserDAO : BaseDAO<TourUserInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TourUserDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public TourUserDAO(BaseContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">TourUser id.</param>
        public void Delete(int id)
        {
            // Builds a stub holding only the Id, so this method needs no prior load; every other
            // field of the stub stays at its default value.
            Delete(new TourUserInfo { Id = id });
        }
    }
}
