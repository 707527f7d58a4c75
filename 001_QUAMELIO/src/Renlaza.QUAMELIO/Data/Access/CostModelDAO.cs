/*
 * Reads CostModelInfo records, always sorted by Name. It can list them by project, or search a
 * project with a case-insensitive substring match on Name, built by joining two predicates.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class CostModelDAO : BaseDAO<CostModelInfo, QUAMELIOContext>
    {
        public CostModelDAO(QUAMELIOContext context) : base(context)
        {
        }

        /// <summary>
        /// ListbyProject and SearchbyProject both go through this override, so their results also
        /// come back ordered by Name.
        /// </summary>
        public override List<CostModelInfo> List(Expression<Func<CostModelInfo, bool>> filter = null)
        {
            return base.List(filter)
                .OrderBy(x => x.Name)
                .ToList();
        }

        public List<CostModelInfo> ListbyProject(int projectId)
        {
            return this.List(x => x.ProjectId == projectId);
        }

        private Expression<Func<CostModelInfo, bool>> WhereClause(string text)
        {
            // Trimmed and uppercased once outside the predicate, so " abc " matches a Name such as
            // "xAbCy"; null text throws here.
            text = text.Trim().ToUpper();
            return x => x.Name.ToUpper().Contains(text);
        }

        public List<CostModelInfo> SearchbyProject(string text, int projectId)
        {
            var whereClauseProyect = (Expression<Func<CostModelInfo, bool>>)(x => x.ProjectId == projectId);
            // And joins the project filter and the name filter into one predicate, so a record
            // must meet both.
            return this.List(whereClauseProyect.And(WhereClause(text)));
        }
    }
}
