using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Class for access to the de data in the database for the open services
    /// </summary>
    public partial class ServiceOpenedDAO : ServiceDAO<ServiceOpenedInfo>
    {
        /// <summary>
        /// Return a list of services opened
        /// </summary>
        /// <param name="userId">Id of the case owner</param>
        /// <param name="projectId">Id of the project that belongs to the case</param>
        /// <param name="type">Type of Case</param>
        /// <param name="folderId">Id of the folder that contains the cases</param>
        public List<ServiceOpenedInfo> ListbyClient(int userId, int? projectId = null, RenlazaType? type = null, int? folderId = null)
        {
            // The rule is an expression tree, not a delegate, so the SlaUsers lookup stays inside
            // the filter passed to List and is joined with the other conditions by And. A service
            // is kept when its Id is among the ServiceId values linked to userId. A service linked
            // to the user more than once still appears only once.
            System.Linq.Expressions.Expression<System.Func<ServiceOpenedInfo, bool>> rule = x => context.SlaUsers.Where(f => f.UserId == userId).Select(f => f.ServiceId).Contains(x.Id);
            // Both the general filters and the user rule must hold. A user with no SlaUsers rows
            // gets an empty list, whatever the other arguments are.
            return List(GeneralClause(type, projectId, folderId).And(rule));
        }

        /// <summary>
        /// Return a list of services opened
        /// </summary>
        /// <param name="userId">Id of the case owner</param>
        /// <param name="projectId">Id of the project that belongs to the case</param>
        /// <param name="types">Types of Cases to filter</param>
        /// <param name="folderId">Id of the folder that contains the cases</param>
        public List<ServiceOpenedInfo> ListbyClient(int userId, int? projectId = null, RenlazaType[] types = null, int? folderId = null)
        {
            // Same user rule as the single-type overload; only the type filter differs.
            System.Linq.Expressions.Expression<System.Func<ServiceOpenedInfo, bool>> rule = x => context.SlaUsers.Where(f => f.UserId == userId).Select(f => f.ServiceId).Contains(x.Id);
            return List(GeneralClause(types, projectId, folderId).And(rule));
        }

        /// <summary>
        /// Return a list of services opened
        /// </summary>
        /// <param name="companyId">Id company</param>
        /// <param name="projectId">Id of the project that belongs to the case</param>
        /// <param name="type">Type of Case</param>
        /// <param name="folderId">Id of the folder that contains the cases</param>
        public List<ServiceOpenedInfo> ListbyCompany(int companyId, int? projectId = null, RenlazaType? type = null, int? folderId = null)
        {
            // Matches services through their SlaCompanies links to companyId.
            System.Linq.Expressions.Expression<System.Func<ServiceOpenedInfo, bool>> rule = x => context.SlaCompanies.Where(f => f.CompanyId == companyId).Select(f => f.ServiceId).Contains(x.Id);
            // A company with no SlaCompanies rows yields an empty list.
            return List(GeneralClause(type, projectId, folderId).And(rule));
        }

        /// <summary>
        /// Return a list of services opened
        /// </summary>
        /// <param name="companyId">Id company</param>
        /// <param name="projectId">Id of the project that belongs to the case</param>
        /// <param name="types">Types of Cases to filter</param>
        /// <param name="folderId">Id of the folder that contains the cases</param>
        public List<ServiceOpenedInfo> ListbyCompany(int companyId, int? projectId = null, RenlazaType[] types = null, int? folderId = null)
        {
            // Same company rule as the single-type overload.
            System.Linq.Expressions.Expression<System.Func<ServiceOpenedInfo, bool>> rule = x => context.SlaCompanies.Where(f => f.CompanyId == companyId).Select(f => f.ServiceId).Contains(x.Id);
            return List(GeneralClause(types, projectId, folderId).And(rule));
        }

        /// <summary>
        /// Return a list of services opened
        /// </summary>
        /// <param name="ciId">Id of the configuration item</param>
        /// <param name="projectId">Id of the project that belongs to the case</param>
        /// <param name="type">Type of Case</param>
        /// <param name="folderId">Id of the folder that contains the cases</param>
        public List<ServiceOpenedInfo> ListbyCi(int ciId, int? projectId = null, RenlazaType? type = null, int? folderId = null)
        {
            // Matches services through their SlaCis links to the configuration item. No overload
            // takes several types for this lookup.
            System.Linq.Expressions.Expression<System.Func<ServiceOpenedInfo, bool>> rule = x => context.SlaCis.Where(f => f.CiId == ciId).Select(f => f.ServiceId).Contains(x.Id);
            return List(GeneralClause(type, projectId, folderId).And(rule));
        }
    }
}
