/*
 * Stores priority-matrix entries keyed by impact, urgency, project and type. Update works as an
 * upsert: it looks up the entry by that composite key and, if found, copies only PriorityId onto
 * it before the base update; otherwise it adds the record. List builds its filter from an optional
 * project and type.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    using Context;
    using Entities;

    public class MatrixDAO : BaseDAO<MatrixInfo, BaseContext>
    {
        public MatrixDAO(BaseContext context) : base(context)
        {
        }

        public override void Update(MatrixInfo record)
        {
            MatrixInfo matrix = context.Matrixes.Find(record.ImpactId, record.UrgencyId, record.ProjectId, record.Type);

            if (matrix != null)
            {
                matrix.PriorityId = record.PriorityId;

                base.Update(matrix);
            }
            else
            {
                Add(record);
            }
        }

        public List<MatrixInfo> List(int? projectId, RenlazaType? type)
        {
            return List(GeneralClause(projectId, type));
        }

        private Expression<Func<MatrixInfo, bool>> GeneralClause(int? projectId, RenlazaType? type)
        {
            // Each null argument drops its condition: List(5, null) keeps only ProjectId == 5, and
            // List(null, null) returns every entry.
            Expression<Func<MatrixInfo, bool>> where = (x => true);

            if (projectId != null)
            {
                where = where.And(x => x.ProjectId == projectId);
            }

            if (type != null)
            {
                where = where.And(x => x.Type == type);
            }

            return where;
        }
    }
}
