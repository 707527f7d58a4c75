using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Manejador de datos para la relación de los usuarios o grupos con los roles
    /// </summary>
    public class RoleAccessDAO : BaseDAO<RoleAccessInfo, BaseContext>
    {
        #region Constructor

        /// <summary>
        /// Construye un manejador de datos de relación de roles y usuarios, grupos
        /// </summary>
        /// <param name="context">Contexto de datos de ASMS</param>
        public RoleAccessDAO(BaseContext context) : base(context)
        {
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Agrega el registro del grupo que puede usar el Rol
        /// </summary>
        /// <param name="rolId">Rol que puede usar el grupo</param>
        /// <param name="groupId">Grupo que puede usar el Rol</param>
        public void AddGroup(int rolId, int groupId)
        {
            // Each grant row targets either a group or a user, and the other id is left unset.
            Add(new RoleAccessInfo() { RoleId = rolId, GroupId = groupId });
        }

        /// <summary>
        /// Agrega el registro de la persona que puede usar el Rol
        /// </summary>
        /// <param name="rolId">Rol que puede usar la persona</param>
        /// <param name="userId">Persona que puede usar el Rol</param>
        public void AddUser(int rolId, int userId)
        {
            Add(new RoleAccessInfo() { RoleId = rolId, UserId = userId });
        }

        /// <summary>
        /// Indica si el usuario esta asignado al rol
        /// </summary>
        /// <param name="rolId">Rol que se quiere consultar</param>
        /// <param name="userId">Usuario que se quiere consultar</param>
        /// <returns>Si el usuario esta o no asignado al rol</returns>
        public bool UserHasRol(int rolId, int userId)
        {
            // Checks direct user rows only. Access granted through a group is not counted here.
            return context.RoleAccess.Any(x => x.RoleId == rolId && x.UserId == userId);
        }

        /// <summary>
        /// Quita a la persona de poder usar el Rol
        /// </summary>
        /// <param name="rolId">Rol que no puede usar la persona</param>
        /// <param name="userId">Persona que no puede usar el Rol</param>
        public void DeleteUser(int rolId, int userId)
        {
            try
            {
                // Removes every matching row, duplicates included. When nothing matches,
                // SaveChanges has nothing to write.
                context.RoleAccess.RemoveRange(context.RoleAccess.Where(x => x.RoleId == rolId && x.UserId == userId));
                context.SaveChanges();
            }
            catch (Exception exc)
            {
                // Failures are passed to the DataAccess exception policy.
                Renlaza.Common.Exceptions.ExceptionHandler.HandleException(exc, Renlaza.Common.Exceptions.PolicyType.DataAccess, true);
            }
        }

        /// <summary>
        /// Quita al grupo de poder usar el Rol
        /// </summary>
        /// <param name="rolId">Rol que no puede usar el grupo</param>
        /// <param name="groupId">grupo que no puede usar el Rol</param>
        public void DeleteGroup(int rolId, int groupId)
        {
            try
            {
                // Same rules as DeleteUser, but keyed on the group.
                context.RoleAccess.RemoveRange(context.RoleAccess.Where(x => x.RoleId == rolId && x.GroupId == groupId));
                context.SaveChanges();
            }
            catch (Exception exc)
            {
                Renlaza.Common.Exceptions.ExceptionHandler.HandleException(exc, Renlaza.Common.Exceptions.PolicyType.DataAccess, true);
            }
        }
        #endregion
    }
}
