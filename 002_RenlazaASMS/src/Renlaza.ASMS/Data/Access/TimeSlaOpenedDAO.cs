namespace Renlaza.ASMS.Data.Access
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Renlaza.ASMS.Entities;
    using System.Data.Entity;
    using Exceptions;
    using Data.Context;
    using System.Linq.Expressions;

    /// <summary>
	/// Clase que permite el acceso a la información de los Tiempos
	/// Asociados a los Planes de SLA.
	/// </summary>
    public class TimeSlaOpenedDAO : BaseDAO<TimeSlaOpenedInfo, BaseContext>
    {
        #region Constructores

        /// <summary>
        /// constructor para crear un nuevo repositorio de horas / plan sla
        /// </summary>
        /// <param name="context">contexto de la aplicación</param>
        public TimeSlaOpenedDAO(BaseContext context) : base(context)
        {
        }

        #endregion Constructores

        #region Metodos Publicos

        /// <summary>
        /// función que elimina un registro a partir del identificador del SlA y time
        /// </summary>
        /// <param name="slaId">identificador del SLA</param>
        /// <param name="timeId">identificador del tiempo</param>
        public void Delete(int slaId, int timeId)
        {
            // The stub carries only the key values, which is all the delete needs.
            Delete(new TimeSlaOpenedInfo { SlaId = slaId, TimeId = timeId });
        }
        /// <summary>
        /// Elimina un <see cref="TimeSlaOpenedInfo"/> del contexto
        /// </summary>
        /// <param name="item"><see cref="TimeSlaOpenedInfo"/> a eliminar</param>
        [ExceptionCallHandlerAttribute]
        public override void Delete(TimeSlaOpenedInfo item)
        {
            // If an entity with this key is already tracked, reuse it, because attaching a second
            // instance with the same key makes Entity Framework throw.
            var Timeslaopen = context.TimeSlaOpeneds.Local.FirstOrDefault(x => x.SlaId == item.SlaId && x.TimeId == item.TimeId);
            if (Timeslaopen == null)
                Timeslaopen = item;

            // This attaches an untracked item and deletes by key without loading the row first. If
            // no row matches, SaveChanges affects zero rows and throws a concurrency exception.
            context.Entry(Timeslaopen).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Función que lista los time que estan dentro del sla .
        /// </summary>
        /// <param name="filter">search filter, default null</param>
        /// <returns>Listado de Time</returns>
        [ExceptionCallHandlerAttribute]
        public override List<TimeSlaOpenedInfo> List(Expression<Func<TimeSlaOpenedInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                // A null filter becomes an always-true predicate, so every row is listed.
                filter = x => true;
            }

            // The join and filter run in the database. ToList comes before the projection because
            // LINQ to Entities cannot construct a mapped entity type inside a query. Rows with no
            // matching Time are dropped by the inner join.
            var items = context.TimeSlaOpeneds.Where(filter).Join(context.Times, sla => sla.TimeId, time => time.Id, (sla, time) => new { sla, time.Name }).ToList()
                .Select(y => new TimeSlaOpenedInfo
                {
                    SlaId = y.sla.SlaId,
                    TimeId = y.sla.TimeId,
                    TimeName = y.Name,
                    Target = y.sla.Target,
                    Compliance = y.sla.Compliance,
                    Priority = y.sla.Priority
                }).ToList();
            return items;
        }

        /// <summary>
        /// función que lista los time que estan dentro del sla
        /// </summary>
        /// <param name="slaId">identificador del Sla</param>
        /// <returns>list time's</returns>
        public List<TimeSlaOpenedInfo> ListbySLA(int slaId)
        {
            return this.List(x => x.SlaId == slaId);
        }

        /// <summary>
        /// funcion que lista los time que estan dentro del sla por el tipo.
        /// </summary>
        /// <param name="slaId">Identificador del SLA</param>
        /// <param name="modelId">Tipo</param>
        /// <returns>Lista slaTime</returns>
        public List<TimeSlaOpenedInfo> ListbySLA(int slaId, int modelId)
        {
            // The Times subquery stays inside the expression, so it is translated into the same
            // SQL query and no time ids are loaded first.
            return this.List(x => x.SlaId == slaId && context.Times.Where(y => y.ModelId == modelId).Select(y => y.Id).Contains((int)x.TimeId));
        }

        /// <summary>
        /// establece si un horario esta dentro de un plan sla
        /// </summary>
        /// <param name="slaId">id de sla temp</param>
        /// <param name="timeId">id del horario</param>
        /// <returns>true si existe y false en el caso cotnario</returns>
        [ExceptionCallHandlerAttribute]
        public bool Exist(int slaId, int timeId)
        {
            return context.TimeSlaOpeneds.Where(x => x.SlaId == slaId && x.TimeId == timeId).Count() > 0;
        }
        /// <summary>
        /// función que agrega un grupo TimeSlas a un sla
        /// </summary>
        /// <param name="slaId">Id del sla a agregar</param>
        /// <param name="contractType">Tipo del plan SLA</param>
        [ExceptionCallHandlerAttribute]
        public void AddbySla(int slaId, RenlazaType contractType)
        {
            // Materializing Times lets the new rows be built in memory with that time's Target,
            // Compliance and Priority as defaults. If no Time has the contract type, nothing is
            // added.
            context.TimeSlaOpeneds.AddRange(context.Times.Where(x => x.ContractType == contractType).ToList().Select(y => new TimeSlaOpenedInfo { TimeId = y.Id, SlaId = slaId, Target = y.Target, Compliance = y.Compliance, Priority = y.Priority }));
            context.SaveChanges();
        }
        /// <summary>
        ///  función que elimina los time's de SLA, por el id del SLA
        /// </summary>
        /// <param name="slaId">identificador del sla</param>
        [ExceptionCallHandlerAttribute]
        public void DeletebySla(int slaId)
        {
            // RemoveRange loads the matching rows and then deletes each one. It has no effect when
            // the SLA has none.
            context.TimeSlaOpeneds.RemoveRange(context.TimeSlaOpeneds.Where(x => x.SlaId == slaId));
            context.SaveChanges();
        }

        /// <summary>
        /// funcion que agrega un grupo time/sla a un time
        /// </summary>
        /// <param name="timeId">id del time</param>
        /// <param name="target">target del tiempo</param>
        /// <param name="compliance">compliance del tiempo</param>
        /// <param name="priority">prioridad de la db</param>
        /// <param name="contractType">Plan de SLA</param>
        [ExceptionCallHandlerAttribute]
        public void AddbyTime(int timeId, int? target, int? compliance, string priority, RenlazaType contractType)
        {
            // This adds one row for every SlaTemp of the contract type, all sharing the same
            // target, compliance and priority.
            context.TimeSlaOpeneds.AddRange(context.SlaTemps.Where(x => x.ContractType == contractType).Select(s => s.Id).ToList().Select(y => new TimeSlaOpenedInfo { TimeId = timeId, SlaId = y, Target = target, Compliance = compliance, Priority = priority }));
            context.SaveChanges();
        }
        /// <summary>
        /// función que elimina los Sla's de Time, por el id del Time
        /// </summary>
        /// <param name="timeId">identificador del Time</param>
        [ExceptionCallHandlerAttribute]
        public void DeletebyTime(int timeId)
        {
            context.TimeSlaOpeneds.RemoveRange(context.TimeSlaOpeneds.Where(x => x.TimeId == timeId));
            context.SaveChanges();
        }

        #endregion Metodos Publicos
    }
}
