using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Se define la clase DAO
    /// </summary>
    public class MetricDAO : BaseDAO<MetricInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Agrega el constructor que recibe parametros
        /// </summary>
        /// <param name="context">contexto</param>
        public MetricDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Implemetar editar
        /// </summary>
        /// <param name="item">entidad</param>
        [ExceptionCallHandler(PolicyType.Wrap)]
        public override void Update(MetricInfo item)
        {
            context.Entry(item).State = EntityState.Modified;
            // Setting the state to Modified marks every property first, so this exclusion must
            // come after it. A general edit never overwrites LastDate.
            context.Entry(item).Property(x => x.LastDate).IsModified = false;
            context.SaveChanges();
        }

        /// <summary>
        /// Implementar actualizacion de fecha en agente
        /// </summary>
        /// <param name="item">entidad</param>
        [ExceptionCallHandler(PolicyType.Wrap)]
        public virtual void UpdateDate(MetricInfo item)
        {
            context.Entry(item).State = EntityState.Modified;
            // Every property not excluded here is written, including any added to MetricInfo
            // later.
            context.Entry(item).Property(x => x.Name).IsModified = false;
            context.Entry(item).Property(x => x.Description).IsModified = false;
            context.Entry(item).Property(x => x.LimitType).IsModified = false;
            context.Entry(item).Property(x => x.ScheduleId).IsModified = false;
            context.SaveChanges();
        }

        /// <summary>
        /// Recupera por schedule.
        /// </summary>
        /// <param name="scheduleId">id del schedule</param>        
        /// <returns>retorna la metrica</returns>
        [ExceptionCallHandler(PolicyType.Wrap)]
        public virtual MetricInfo GetbySchedule(int scheduleId)
        {
            // Returns null when no metric has this schedule. With several, which one comes back is
            // not defined, since there is no ordering.
            return context.Metrics.Where(x => x.ScheduleId == scheduleId).FirstOrDefault();
        }
        /// <summary>
        /// Listar
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <returns>Retorna la lista</returns>
        [ExceptionCallHandler(PolicyType.Wrap)]
        public override List<MetricInfo> List(Expression<Func<MetricInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                // A null filter returns all metrics.
                filter = x => true;
            }

            // Projecting to an anonymous type first lets EF query just these three columns,
            // because LINQ to Entities cannot build a mapped entity type inside a query. Only Id,
            // Name and Description are filled; other properties keep their defaults. Sorting by
            // Name runs in memory.
            var query = context.Metrics.Where(filter)
                .Select(x => new { x.Id, x.Name, x.Description }).ToList()
                .Select(x => new MetricInfo
                {
                    Id = x.Id,
                    Name = x.Name,
                    Description = x.Description
                })
                .OrderBy(x => x.Name)
                .ToList();

            return query;
        }

        /// <summary>
        /// Retorna las condiciones del filtrado
        /// </summary>
        /// <param name="text">texto a buscar</param>
        /// <returns>Retorna condiciones para filtrado</returns>
        private Expression<Func<MetricInfo, bool>> WhereClause(string text)
        {
            // Upper-casing both sides makes the match case-insensitive. A null text throws here.
            text = text.Trim().ToUpper();

            return x =>
                x.Name.ToUpper().Contains(text) ||
                    x.Description.ToUpper().Contains(text);
        }

        /// <summary>
        /// Metodo de busqueda
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <returns>Retorna la lista filtrada</returns>
        public List<MetricInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        /// <summary>
        /// Metodo de busqueda  SLA
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="slaId">id de sla</param>
        /// <returns>Retorna la lista filtrada</returns>
        public List<MetricInfo> SearchnoSLA(string filter, int slaId)
        {
            Expression<Func<MetricInfo, bool>> notInSla;

            // Excludes metrics already linked to this SLA; EF runs the subquery in the database.
            notInSla = x => !context.SlaMetricOpeneds.Where(s => s.SlaId == slaId).Select(s => s.MetricId).Contains(x.Id);
            return List(WhereClause(filter).And(notInSla));
        }
    }
}
