/*
 * Reads and deletes wizard records through the shared BaseDAO, returning lists sorted by name.
 * Search turns a text into a case-insensitive filter and reuses that sorted List. Two user queries
 * join active wizards with the user's WizardUsers rows and copy the row's tour, dates and active
 * flag onto each returned WizardInfo.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Data.Context;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Data Access for Wizard 
    /// </summary>
    public class WizardDAO : BaseDAO<WizardInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the class
        /// </summary> 
        public WizardDAO(BaseContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Delete a Wizard by identifier.
        /// </summary>
        /// <param name="id"></param>
        public void Delete(int id)
        {
            // Only Id is set on the entity handed to the base Delete, so the other fields are left
            // at their defaults.
            base.Delete(new WizardInfo { Id = id });
        }

        public override List<WizardInfo> List(System.Linq.Expressions.Expression<Func<WizardInfo, bool>> filter = null)
        {
            // Sorting is applied to the list the base returns, so every caller, Search included,
            // gets results ordered by Name.
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        public List<WizardInfo> Search(string filter)
        {
            // A null filter throws here, because WhereClause calls Trim on it.
            return this.List(WhereClause(filter));
        }

        private System.Linq.Expressions.Expression<Func<WizardInfo, bool>> WhereClause(string text)
        {
            // Both the search text and the compared fields are upper-cased, which makes the match
            // case-insensitive: " wiz " becomes "WIZ" and matches a Name such as "Setup Wizard".
            text = text.Trim().ToUpper();
            return (x)=> x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text);
        }

        /// <summary>
        /// Gets a last active wizard information by user id
        /// </summary>
        /// <param name="userId">User id</param>
        /// <returns>Active wizard information by user.</returns>
        public WizardInfo GetbyUser(int? userId)
        {
            var wizards = context.Wizards.Where(x => x.isActive);
            // Only open assignments, those with no EndDate, for this user are joined to active
            // wizards.
            var wizardUsers = context.WizardUsers.Where(y => y.UserId == userId && y.EndDate == null);
            var query = from x in wizards
                        join y in wizardUsers on x.Id equals y.WizardId
                        select new
                        {
                            x,
                            y.TourId,
                            y.StartDate,
                            y.EndDate,
                            y.isActive
                        };
            // No ordering is applied before FirstOrDefault, so with several open assignments the
            // one returned is not chosen by date; with none it returns null.
            return query.ToList().Select(z => new WizardInfo
                                              { Id = z.x.Id,
                                                Description = z.x.Description,
                                                Name = z.x.Name,
                                                TourId = z.TourId,
                                                StartDate = z.StartDate,
                                                EndDate = z.EndDate,
                                                isActive = z.isActive
                                              }).FirstOrDefault();
        }

        /// <summary>
        /// List last wizards information pending to do by user.
        /// </summary>
        /// <param name="userId">User id</param>
        /// <returns>Active wizards information pending to do by user.</returns>
        public List<WizardInfo> ListbyUser(int? userId)
        {
            var wizards = context.Wizards.Where(x => x.isActive);
            // Per wizard, keeps only the user's WizardUsers row with the highest Id. If wizard 2
            // has rows 3 and 7 for the user, only row 7 is kept.
            var wizardUsers = context.WizardUsers.Where(y => context.WizardUsers.Where(x => x.UserId == userId).GroupBy(x => x.WizardId).Select(g => g.Max(p => p.Id)).Contains(y.Id));
            // Group join plus DefaultIfEmpty makes a left outer join, so active wizards the user
            // has no row for are still listed, with empty assignment fields.
            var query = (from x in wizards
                         join y in wizardUsers on x.Id equals y.WizardId
                         into t
                         select new
                         {
                             x,
                             y = t.DefaultIfEmpty()
                         })
                        .SelectMany(z => z.y.Select(m => new
                        {
                            z.x,
                            m.TourId,
                            m.StartDate,
                            m.EndDate,
                            isActive = (bool?)m.isActive
                        }));
            // A missing assignment comes back with a null isActive through the bool? cast, and it
            // is mapped to false here.
            return query.ToList().Select(z => new WizardInfo
                                                {
                                                    Id = z.x.Id,
                                                    Description = z.x.Description,
                                                    Name = z.x.Name,
                                                    TourId = z.TourId,
                                                    StartDate = z.StartDate,
                                                    EndDate = z.EndDate,                                                    
                                                    isActive = (z.isActive != null? z.isActive.Value : false)
                                                }).ToList();
        }
    }
}
