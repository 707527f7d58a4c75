using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Rows are identified by TimeId, ItemId and Type together.
    /// </summary>
    public class TimeOpenedDataDAO : BaseDAO<TimeOpenedDataInfo, Context.BaseContext>
    {
        #region Constructor
        /// <summary>
        /// Constructor generico.
        /// </summary>  
        public TimeOpenedDataDAO(Context.BaseContext context)
            : base(context)
        {

        }
        #endregion

        #region Operaciones CRUD

        /// <summary>
        /// Elimina un tiempo ShotOpen de la tabla
        /// </summary>
        /// <param name="item">Campos para filtrar el tiempo</param>
        [Renlaza.ASMS.Exceptions.ExceptionCallHandler(Renlaza.Common.Exceptions.PolicyType.Generic)]
        public override void Delete(TimeOpenedDataInfo item)
        {
            // Uses an instance the context already tracks under the same TimeId, ItemId and Type.
            // Attaching a second instance with that key would throw. Only Local is searched, so
            // nothing is read from the database.
            var original = context.TimeOpenedDatas.Local.FirstOrDefault(x => x.TimeId == item.TimeId && x.ItemId == item.ItemId && x.Type == item.Type) ?? item;
            context.Entry(original).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Actualiza un registro de timemOpen existente en la tabla.
        /// </summary>
        /// <param name="item">Registro de tiempo a actualizar</param>
        [Renlaza.ASMS.Exceptions.ExceptionCallHandler(Renlaza.Common.Exceptions.PolicyType.Generic)]
        public override void Update(TimeOpenedDataInfo item)
        {
            var original = context.TimeOpenedDatas.Local.FirstOrDefault(x => x.TimeId == item.TimeId && x.ItemId == item.ItemId && x.Type == item.Type);
            if (original != null)
            {
                // Copies item's values onto the tracked instance rather than attaching item, which
                // would clash with it.
                context.Entry(original).CurrentValues.SetValues(item);
            }
            else
            {
                // Nothing with this key is tracked, so item is attached and every column is
                // written. Copies returned by List end up here.
                context.Entry(item).State = EntityState.Modified;
            }
            context.SaveChanges();
        }
        #endregion

        #region Otras Operaciones

        /// <summary>
        /// Lista los tiempos ShotOpen para un item del cual viene filtrado por Id
        /// </summary>
        /// <param name="itemId">Id del item que se quiere filtrar</param>
        /// <returns>Lista de tiempos ShotOpen del item pedido</returns>
        public List<TimeOpenedDataInfo> ListbyItem(int itemId, RenlazaType type)
        {
            // Goes through List, so the inner join and untracked copies apply here too.
            return List(x => x.ItemId == itemId && x.Type == type);
        }

        /// <summary>
        /// Lista los tiempos ShotOpen para un item del cual viene filtrado por Id
        /// </summary>
        /// <param name="itemId">Id del item que se quiere filtrar</param>
        /// <returns>Lista de tiempos ShotOpen del item pedido</returns>
        public List<TimeOpenedDataInfo> ListbyItem(int itemId, List<RenlazaType> types)
        {
            // Contains becomes an IN clause; an empty types list returns no rows.
            return List(x => x.ItemId == itemId && types.Contains(x.Type.Value));
        }

        /// <summary>
        /// Lista los tiempos ShotOpen para varios items
        /// </summary>
        /// <param name="ids">Id de los items que se quiere filtrar</param>
        /// <returns>Lista de tiempos ShotOpen de los items pedidos</returns>
        public List<TimeOpenedDataInfo> ListbyItems(List<int> ids)
        {
            // An empty ids list returns no rows.
            return List(x => ids.Contains(x.ItemId));
        }

        /// <summary>
        /// Lista los tiempos ShotOpen por calendario para que se ejecute su logica
        /// </summary>
        /// <returns>Lista de tiempos ShotOpen por calendario</returns>
        public List<TimeOpenedDataInfo> ListbyCalendar(int calendarId)
        {
            // Skips List: returns tracked entities with no TimeName, including rows with no
            // matching Time. Only rows that have started and not ended are returned.
            return context.TimeOpenedDatas.Where(x => x.CalendarId == calendarId && x.StartDate != null && x.EndDate == null).ToList();
        }

        /// <summary>
        /// Elimina los tiempos ShotOpen para un tiempo acordado filtrado por Id
        /// </summary>
        /// <param name="timeId">Id del timeo a eliminar</param>
        [Renlaza.ASMS.Exceptions.ExceptionCallHandler(Renlaza.Common.Exceptions.PolicyType.Generic)]
        public void DeletebyTime(int timeId)
        {
            // RemoveRange loads the matching rows before deleting them. When none match,
            // SaveChanges has nothing to write.
            context.TimeOpenedDatas.RemoveRange(context.TimeOpenedDatas.Where(x => x.TimeId == timeId));
            context.SaveChanges();
        }

        /// <summary>
        /// Elimina los tiempos ShotOpen para un item filtrado por Id
        /// </summary>
        /// <param name="itemId">Id del item cuyos tiempos se eliminaran</param>
        [Renlaza.ASMS.Exceptions.ExceptionCallHandler(Renlaza.Common.Exceptions.PolicyType.Generic)]
        public void DeletebyItem(int itemId, RenlazaType type)
        {
            context.TimeOpenedDatas.RemoveRange(context.TimeOpenedDatas.Where(x => x.ItemId == itemId && x.Type == type));
            context.SaveChanges();
        }

        /// <summary>
        /// Lista los tiempos ShotOpen con el nombre de los tiempos acordados
        /// </summary>
        /// <param name="filter">Filtro para seleccionar los registros</param>
        /// <returns>Lista de tiempos ShotOpen de acuerdo a selección</returns>
        [Renlaza.ASMS.Exceptions.ExceptionCallHandler(Renlaza.Common.Exceptions.PolicyType.Generic)]
        public override List<TimeOpenedDataInfo> List(System.Linq.Expressions.Expression<Func<TimeOpenedDataInfo, bool>> filter = null)
        {
            // A null filter lists every row.
            if (filter == null)
                filter = x => true;

            var query = context.TimeOpenedDatas.Where(filter);
            // Inner join: rows whose TimeId has no matching Time are left out. ToList runs the
            // query before the Select, because LINQ to Entities cannot build a mapped entity type
            // inside a query. The results are new, untracked copies that also carry TimeName.
            return query.Join(context.Times, data => data.TimeId,

                                 time => time.Id,

                                 (data, time) => new { data = data, TimeName = time.Name })
                             .ToList().Select(y => new TimeOpenedDataInfo
                             {
                                 ItemId = y.data.ItemId,
                                 TimeId = y.data.TimeId,
                                 Type = y.data.Type,
                                 EstimatedTime = y.data.EstimatedTime,
                                 EstimatedDate = y.data.EstimatedDate,
                                 EndTime = y.data.EndTime,
                                 EndDate = y.data.EndDate,
                                 StartDate = y.data.StartDate,
                                 LastShot = y.data.LastShot,
                                 Progress = y.data.Progress,
                                 Time = y.data.Time,
                                 StatusType = y.data.StatusType,
                                 CalendarId = y.data.CalendarId,
                                 Complies = y.data.Complies,
                                 ContractType = y.data.ContractType,
                                 StartStatusId = y.data.StartStatusId,
                                 EndStatusId = y.data.EndStatusId,
                                 TimeName = y.TimeName
                             }).ToList();
        }
        #endregion

    }
}
