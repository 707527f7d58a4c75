/*
 * Builds LINQ filter expressions over SlaInfo-derived entities and hands them to the inherited
 * List methods. A text filter matches against Name or Description, and a general filter can narrow
 * by project and contract type. List joins both with And and passes paging; Search and ListSearch
 * apply only the text filter.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class SlaDAO<TEntityType> : BaseDAO<TEntityType, QUAMELIOContext> where TEntityType : SlaInfo
    {

        public SlaDAO(QUAMELIOContext context) : base(context)
        {
        }

        public List<TEntityType> List(
            string text,
            int? projectId,
            RenlazaType? type = null,
            PageInfo pageinfo = null)
        {
            return List(WhereClause(text).And(GeneralClause(projectId, type)), pageinfo, false);
        }

        protected Expression<Func<TEntityType, bool>> WhereClause(string text)
        {
            if (text != null)
            {
                // The input and both fields are upper-cased, so matching ignores case: " ab "
                // becomes "AB" and matches a Name "xAby".
                text = text.Trim().ToUpper();
                return x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text);
            }

            // Null text gives an always-true predicate, so callers can combine it with And without
            // checking for null.
            return x => true;
        }

        public List<TEntityType> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        public List<TEntityType> ListSearch(string filter)
        {
            return List(WhereClause(filter));
        }

        public virtual Expression<Func<TEntityType, bool>> GeneralClause(
            int? projectId = null,
            RenlazaType? type = null)
        {
            // The always-true seed lets each optional condition be appended with And; with neither
            // argument set, nothing is filtered.
            var response = (Expression<Func<TEntityType, bool>>)(x => true);

            if (projectId.HasValue)
            {
                response = response.And(x => x.ProjectId == projectId);
            }

            if (type.HasValue)
            {
                // Both sides are cast to int?, so the contract type and the requested type are
                // compared by numeric value.
                response = response.And(x => (int?)x.ContractType == (int?)type);
            }

            return response;
        }
    }
}
