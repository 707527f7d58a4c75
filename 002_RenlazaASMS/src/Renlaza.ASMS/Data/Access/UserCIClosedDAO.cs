using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase para acceder a la entidad de UserCIClosed
    /// </summary>
    public class UserCIClosedDAO : BaseDAO<UserCIClosedInfo, BaseContext>
    {
        #region Constructor

        public UserCIClosedDAO(BaseContext context) : base(context) { }

        #endregion





        /// <summary>
        /// Metodo para agregar un usuario a un configuration item
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="ciId">Identificador del configuration item</param>
        public void Add(int userId, int ciId)
        {
            // Only the two ids are set on the entity handed to the inherited Add.
            Add(new UserCIClosedInfo { CiId = ciId, UserId = userId});
        }





        /// <summary>
        /// Metodo para eliminar un usuario de un configuration item
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="ciId">Identificador del configuration item</param>
        public void Delete(int userId, int ciId)
        {
            // A new instance carrying just the two ids is passed to the inherited Delete.
            Delete(new UserCIClosedInfo { CiId = ciId, UserId = userId });
        }





        /// <summary>
        /// Metodo para eliminar todos los usuarios de un configuration item
        /// </summary>
        /// <param name="ciId">Identificador del configuration item</param>
        public void DeletebyCI(int ciId)
        {
            try
            {
                // Removes every row for the item and saves immediately, so the deletion is
                // committed by this call. Failures go to ExceptionHandler with the flag set to
                // true.
                this.context.UserCICloseds.RemoveRange(this.context.UserCICloseds.Where(x => x.CiId == ciId));
                this.context.SaveChanges();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, true);
            }
        }





        /// <summary>
        /// Metodo para obtener todos los usuarios de un configuratio item
        /// </summary>
        /// <param name="ciId">Identificador del configuration item</param>
        public List<UserCIClosedInfo> ListbyCI(int ciId)
        {
            // The filter is handed to the inherited List.
            return List(x => x.CiId == ciId);
        }
    }
}
