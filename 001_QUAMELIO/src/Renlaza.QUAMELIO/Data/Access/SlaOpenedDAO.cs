/*
 * Reads and writes opened SLA records through the Entity Framework context held by the SlaDAO
 * base. GetCompleteObject joins one SLA with its status, calendar and optional reason into a fully
 * filled object. The List overloads return a lighter projection that carries only identity,
 * description and status display fields. Update and Delete first look for an instance the context
 * already tracks and act on it, so a second instance with the same key is not attached.
 * ListPending gathers SLAs whose finish or review alarm window has been reached.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class SlaOpenedDAO : SlaDAO<SlaOpenedInfo>
    {
        public SlaOpenedDAO(QUAMELIOContext context) : base(context)
        {
        }

        [ExceptionCallHandler]
        public SlaOpenedInfo GetCompleteObject(int id)
        {
            // Status and Calendars are inner joins, so an SLA without a matching status or
            // calendar row yields null. Reasons is a left join through GroupJoin and
            // DefaultIfEmpty, so an SLA with no reason is kept and its ReasonName is null.
            SlaOpenedInfo Sla = context.SlaOpeneds.Where(x => x.Id == id)
                .Join(context.Status, sla => sla.StateId, sta => sta.Id, (sla, sta) => new { sla, StateName = sta.Name, StringStatusColor = sta.BackgroundColorRgb, FinalStatus = sta.Final })
                .Join(context.Calendars, sla => sla.sla.CalendarId, sta => sta.Id, (sla, sta) => new { sla, CalendarName = sta.Name })
                .GroupJoin(context.Reasons, sla => sla.sla.sla.ReasonId, b => b.Id, (sla, c) => new { sla, c = c.DefaultIfEmpty() })
                .SelectMany(z => z.c.Select(m => new { n = z.sla, ReasonName = m.Name }))
                .ToList().Select(y => new SlaOpenedInfo
                {
                    Id = y.n.sla.sla.Id,
                    Name = y.n.sla.sla.Name,
                    Description = y.n.sla.sla.Description,
                    StartDate = y.n.sla.sla.StartDate,
                    FinishDate = y.n.sla.sla.FinishDate,
                    ReviewDate = y.n.sla.sla.ReviewDate,
                    ProjectId = y.n.sla.sla.ProjectId,
                    ContractType = y.n.sla.sla.ContractType,
                    FinishHasAlarm = y.n.sla.sla.FinishHasAlarm,
                    FinishLimitDays = y.n.sla.sla.FinishLimitDays,
                    ReviewHasAlarm = y.n.sla.sla.ReviewHasAlarm,
                    ReviewLimitDays = y.n.sla.sla.ReviewLimitDays,
                    ReasonId = y.n.sla.sla.ReasonId,
                    FinishTemplateId = y.n.sla.sla.FinishTemplateId,
                    FinishScheduleFlag = y.n.sla.sla.FinishScheduleFlag,
                    ReviewTemplateId = y.n.sla.sla.ReviewTemplateId,
                    ReviewScheduleFlag = y.n.sla.sla.ReviewScheduleFlag,
                    StateId = y.n.sla.sla.StateId,
                    StateName = y.n.sla.StateName,
                    StringStatusColor = y.n.sla.StringStatusColor,
                    FinalStatus = y.n.sla.FinalStatus,
                    ReasonName = y.ReasonName,
                    ModifiedDate = y.n.sla.sla.ModifiedDate,
                    ModifierId = y.n.sla.sla.ModifierId,
                    PreviousStateId = y.n.sla.sla.PreviousStateId,
                    CalendarId = y.n.sla.sla.CalendarId,
                    CalendarName = y.n.CalendarName
                }).FirstOrDefault();
             

            // Null when no SLA has this id or when one of the inner joins finds no match.
            return Sla;
        }

        [ExceptionCallHandler]
        public override void Update(SlaOpenedInfo item)
        {
            // Checking the Local cache avoids attaching item while another instance with the same
            // key is already tracked, which Entity Framework rejects.
            SlaOpenedInfo original = context.SlaOpeneds.Local.FirstOrDefault(x => x.Id == item.Id);
            if (original != null)
            {
                // Copies every scalar value of item onto the tracked instance. OpenedDate is then
                // excluded, so an update never overwrites the stored opening date.
                context.Entry(original).CurrentValues.SetValues(item);
                context.Entry(original).Property(x => x.OpenedDate).IsModified = false;
            }
            else
            {
                // Marks every property of the detached item as changed, again excluding
                // OpenedDate.
                context.Entry(item).State = EntityState.Modified;
                context.Entry(item).Property(x => x.OpenedDate).IsModified = false;
            }
            context.SaveChanges();
        }

        public void Delete(int id)
        {
            // A stub that carries only the key is enough, since a deleted entity is removed by its
            // key.
            SlaOpenedInfo sla = new SlaOpenedInfo { Id = id };
            Delete(sla);
        }

        [ExceptionCallHandler]
        public override void Delete(SlaOpenedInfo item)
        {
            // Prefers the tracked instance for the same reason as in Update; otherwise the passed
            // item is attached in the Deleted state.
            var original = context.SlaOpeneds.Local.FirstOrDefault(x => x.Id == item.Id);
            if (original == null)
            {
                original = item;
            }

            context.Entry(original).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Method to list SlaOpenedInfo
        /// </summary>
        /// <returns>List that it contains all SlaOpenedInfo</returns>
        public override List<SlaOpenedInfo> List(Expression<Func<SlaOpenedInfo, bool>> filter = null)
        {
            // A null filter becomes a match-all predicate, so every opened SLA is listed.
            if (filter == null) filter = x => true;
            // The ordering by name runs on the projected list, after the status join.
            return List(context.SlaOpeneds.Where(filter)).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Method to list SlaOpenedInfo
        /// </summary>
        /// <returns>List that it contains all SlaOpenedInfo</returns>
        public override List<SlaOpenedInfo> List(IQueryable<SlaOpenedInfo> query)
        {
            // The inner join with Status drops SLAs that have no matching status. Only the six
            // fields below are filled, and all other properties keep their defaults.
            return query.Join(context.Status, sla => sla.StateId, sta => sta.Id, (sla, sta) => new { sla.Id, sla.Name, sla.Description, sla.StateId, StateName = sta.Name, StringStatusColor = sta.BackgroundColorRgb })
                .ToList().Select(y => new SlaOpenedInfo
            {
                Id = y.Id,
                Name = y.Name,
                Description = y.Description,
                StateId = y.StateId,
                StateName = y.StateName,
                StringStatusColor = y.StringStatusColor
            }).ToList();
        }


        public List<SlaOpenedInfo> ListPending(DateTime now)
        {
            // A finish alarm is due once now is on or after FinishDate minus FinishLimitDays. For
            // example, a FinishDate on day 10 with 3 limit days is included from day 7 onward.
            // SLAs whose FinishScheduleFlag is set are skipped.
            List<SlaOpenedInfo> StartSlas = base.List(x => x.FinishHasAlarm && x.FinishDate.HasValue && x.FinishLimitDays.HasValue && !x.FinishScheduleFlag)
                   .Where(x => x.FinishDate.Value.AddDays(-x.FinishLimitDays.Value) <= now).ToList();

            // Review alarms follow the same rule with ReviewDate, ReviewLimitDays and
            // ReviewScheduleFlag.
            List<SlaOpenedInfo> FinishSlas = base.List(x => x.ReviewHasAlarm && x.ReviewDate.HasValue && x.ReviewLimitDays.HasValue && !x.ReviewScheduleFlag)
                .Where(x => x.ReviewDate.Value.AddDays(-x.ReviewLimitDays.Value) <= now).ToList();

            List<SlaOpenedInfo> data = new List<SlaOpenedInfo>();

            // The two lists are joined without removing duplicates, so an SLA due for both alarms
            // appears twice.
            data.AddRange(StartSlas);
            data.AddRange(FinishSlas);

            return data;
        }
    }
}
