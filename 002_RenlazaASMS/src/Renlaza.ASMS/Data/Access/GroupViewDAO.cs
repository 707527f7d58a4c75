using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase para el acceso a datos. Asociación entre los grupos y las vistas.
    /// </summary>
    public class GroupViewDAO : BaseDAO<GroupViewInfo, BaseContext>
    {
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="context">Contexto de la base de datos.</param>
        public GroupViewDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// Agrega una entidad de GroupViewInfo
        /// </summary>
        /// <param name="groupId">Identificador del grupo.</param>
        /// <param name="viewId">Identificador de la vista.</param>
        public void Add(int groupId, int viewId)
        {
            // The association is just the two identifiers, and adding the same pair twice is not
            // checked here.
            Add(new GroupViewInfo { GroupId = groupId, ViewId = viewId });
        }
        /// <summary>
        /// Borra una entidad de GroupViewInfo
        /// </summary>
        /// <param name="groupId">Identificador del grupo.</param>
        /// <param name="viewId">Identificador de la vista.</param>
        public void Delete(int groupId, int viewId)
        {
            // Only the key pair is set on this instance and every other property keeps its
            // default, so the pair alone identifies the association to delete.
            Delete(new GroupViewInfo { GroupId = groupId, ViewId = viewId });
        }
    }
}
