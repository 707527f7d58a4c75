using System;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase para acceso a datos de ServiceSelfDWDAO
    /// </summary>
    public class ServiceSelfDWDAO : BaseDAO<ServiceSelfDWInfo, QUAMELIOContext>
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public ServiceSelfDWDAO(QUAMELIOContext context) : base(context)
        {
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Añadir
        /// </summary>
        /// <param name="parentId">Id del padre</param>
        /// <param name="childId">Id del hijo</param>
        /// <param name="relationId">Id de la relación</param>
        /// <param name="userId">Id del usuario logueado</param>
        /// <param name="userName">Nombre del usuario logueado</param>
        /// <param name="sourceName">Nombre del Padre</param>
        /// <param name="targetName">Nombre del hijo</param>
        public void Add(int parentId, int childId, int relationId, int userId, string userName, string sourceName, string targetName, DateTime created)
        {
            // The relation id is stored as TypeId. Created comes from the caller and is not set to
            // the current time here.
            var entity = new ServiceSelfDWInfo
            {
                ParentId = parentId,
                ChildId = childId,
                TypeId = relationId,
                UserId = userId,
                UserName = userName,
                SourceName = sourceName,
                TargetName = targetName,
                Created = created
            };
            
            // No check for an existing parent and child pair is made here. Repeated calls with the
            // same ids build another entity each time.
            Add(entity);
        }
        #endregion
    }
}
