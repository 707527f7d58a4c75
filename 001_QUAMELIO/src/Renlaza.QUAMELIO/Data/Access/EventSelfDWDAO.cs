using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using System;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos para la gestión de la relaciones entre eventos.
    /// </summary>
    public class EventSelfDWDAO : BaseDAO<EventSelfDWInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Inicia una instancia de la clase <see cref="EventSelfDWDAO"/>
        /// </summary>
        /// <param name="context">Contexto.</param>
        public EventSelfDWDAO(QUAMELIOContext context) : base(context)
        {

        }

        /// <summary>
        /// Builds the record from the given values unchanged: ids and names are not checked here,
        /// and created is kept as passed, not set to now.
        /// </summary>
        public void Add(int parentId, int childId, int relationId, int userId, string userName, string sourceName, string targetName, DateTime created)
        {
            var info = new EventSelfDWInfo();
            info.ParentId = parentId;
            info.ChildId = childId;
            // The relation id is stored as TypeId.
            info.TypeId = relationId;
            info.UserId = userId;
            info.UserName = userName;
            info.SourceName = sourceName;
            info.TargetName = targetName;
            info.Created = created;
            // With one argument this resolves to the inherited entity overload, not this method,
            // so it does not recurse.
            this.Add(info);
        }
    }
}
