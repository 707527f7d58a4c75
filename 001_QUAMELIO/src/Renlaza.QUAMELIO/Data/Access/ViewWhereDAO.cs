using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Acceso a datos para registros del ViewWhereInfo
    /// </summary>
    public class ViewWhereDAO : BaseDAO<ViewWhereInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Contructor principal
        /// </summary>
        /// <param name="context">Recibe el contexto</param>
        public ViewWhereDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Eliminar registro por el Id
        /// </summary>
        /// <param name="id">Recibe el id a eliminar</param>
        public void Delete(int id)
        {
            Delete(new ViewWhereInfo { Id = id });
        }


        /// <summary>
        /// Recupera las condiciones correspondientes a una vista
        /// </summary>
        /// <param name="viewId"> Id de la vista</param>
        [ExceptionCallHandler(PolicyType.DataAccess)]
        public virtual List<ViewWhereInfo> ListbyView(int viewId)
        {

            var query = from a in context.ViewWheres
                        join c in context.InterfaceBuiltins on a.FieldId equals (int?)c.Id into t
                        from c in t.DefaultIfEmpty()
                        where a.ParentId == viewId
                        select new { a, c.SelectMember, c.Resource };

            return query.ToList().Select(z => new ViewWhereInfo
            {
                Id = z.a.Id,
                ParentId = z.a.ParentId,
                TableId = z.a.TableId,
                FieldId = z.a.FieldId,
                FieldType = z.a.FieldType,
                FieldName = z.Resource != null ? z.Resource : z.a.FieldName,
                OperatorId = z.a.OperatorId,
                OperatorName = z.a.OperatorName,
                Value = z.a.Value,
                ValueName = z.a.ValueName,
                FieldValue = z.a.FieldValue,
                OperatorValue = z.a.OperatorValue,
                ConditionType = z.a.ConditionType,
                Table2Id = z.a.Table2Id,
                Field2Id = z.a.Field2Id,
                Field2Name = z.a.Field2Name,
                Field2Value = z.a.Field2Value,
                FunctionId = z.a.FunctionId,
                FunctionName = z.a.FunctionName,
                FunctionValue = z.a.FunctionValue,
                Value2 = z.a.Value2,
                Value2Name = z.a.Value2Name
            }).ToList();
        }

        /// <summary>
        /// Eliminar registros por el viewId filtrado
        /// </summary>
        /// <param name="viewId">Id de la vista</param>
        [ExceptionCallHandler(PolicyType.DataAccess)]
        public virtual void DeletebyView(int viewId)
        {
            context.ViewWheres.RemoveRange(context.ViewWheres.Where(x => x.ParentId == viewId));
            context.SaveChanges();
        }

    }
}
