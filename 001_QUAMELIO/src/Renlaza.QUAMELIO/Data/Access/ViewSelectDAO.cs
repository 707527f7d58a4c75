using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Acceso a datos para registros del ViewSelectInfo
    /// </summary>
    public class ViewSelectDAO : BaseDAO<ViewSelectInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Contructor principal
        /// </summary>
        /// <param name="context">Recibe el contexto</param>
        public ViewSelectDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Eliminar registro por el Id
        /// </summary>
        /// <param name="id">Recibe el id a eliminar</param>
        public void Delete(int id)
        {
            Delete(new ViewSelectInfo { Id = id });
        }


        /// <summary>
        /// Recupera las columnas correspondientes a una vista
        /// </summary>
        /// <param name="viewId"> Id de la vista</param>
        [ExceptionCallHandler(PolicyType.DataAccess)]
        public virtual List<ViewSelectInfo> ListbyView(int viewId)
        {
            var query = from x in context.ViewSelects.Where(v => v.ViewId == viewId)
                        join y in context.InterfaceBuiltins on x.ColumnId equals y.Id
                        select new { x, Member = y.SelectMember, Key = y.Member, Name = y.Resource };

            return query.OrderBy(x => x.x.Position).ToList()
                .Select(z => new ViewSelectInfo
                {
                    Id = z.x.Id,
                    Name = z.Name,
                    Member = z.Member,
                    Key = z.Key,
                    ColumnId = z.x.ColumnId,
                    ViewId = z.x.ViewId,
                    Position = z.x.Position
                }).ToList();
        }

        /// <summary>
        /// Eliminar registros por el viewId filtrado
        /// </summary>
        /// <param name="viewId">Id de la vista</param>
        [ExceptionCallHandler(PolicyType.DataAccess)]
        public void DeletebyView(int viewId)
        {
            context.ViewSelects.RemoveRange(context.ViewSelects.Where(x => x.ViewId == viewId));
            context.SaveChanges();
        }

        /// <summary>
        /// Obtener la ultima posición de las columnas de la vista
        /// </summary>
        /// <param name="viewId">Id de la vista</param>
        /// <returns>retorna la ultima posición, o 0 si no hay columnas</returns>
        [ExceptionCallHandler(PolicyType.DataAccess)]
        public virtual int GetOrder(int viewId)
        {
            var order = 0;
            var pos = context.ViewSelects.Where(x => x.ViewId == viewId).Max(x => x.Position);
            if (pos.HasValue)
            {
                order = pos.Value;
            }

            return order;
        }
    }
}
