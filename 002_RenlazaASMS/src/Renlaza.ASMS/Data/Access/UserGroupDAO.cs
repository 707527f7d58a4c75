using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System.Linq.Expressions;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Manejador de datos para la relación de los usuarios con los grupos a los que pertenece
    /// </summary>
    public class UserGroupDAO : BaseDAO<UserGroupInfo, BaseContext>
    {
        #region Constructor

        /// <summary>
        /// Construye un manejador de datos de relación de usuarios y grupos
        /// </summary>
        /// <param name="context">Contexto de datos de ASMS</param>
        public UserGroupDAO(BaseContext context) : base(context)
        {
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Agrega el registro de que la persona pertenece al grupo
        /// </summary>
        /// <param name="groupId">Grupo que recibe la persona</param>
        /// <param name="userId">Persona que pertenece al grupo</param>
        public void Add(int groupId, int userId)
        {
            // This calls the base Add(UserGroupInfo) overload. This method takes two ints, so the
            // call does not recurse.
            Add(new UserGroupInfo() { GroupId = groupId, UserId = userId });
        }

        /// <summary>
        /// Elimina el registro de que la persona pertenece al grupo
        /// </summary>
        /// <param name="groupId">Grupo que recibe la persona</param>
        /// <param name="userId">Persona que pertenece al grupo</param>
        public void Delete(int groupId, int userId)
        {
            // Passes the base Delete a new instance holding only GroupId and UserId. That pair is
            // the only data it receives.
            Delete(new UserGroupInfo() { GroupId = groupId, UserId = userId });
        }
        #endregion
    }
}
