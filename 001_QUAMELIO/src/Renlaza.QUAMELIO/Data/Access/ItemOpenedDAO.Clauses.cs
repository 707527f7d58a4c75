/*
 * Builds LINQ predicates that filter ItemOpened records for queries made through the shared item
 * base class. GeneralClause starts from an always-true predicate and, for each argument supplied,
 * adds a condition with the And and Or helpers: type, customer, company, CI, model, project and
 * user access. AditionalClause and TimeClause turn a filter on field data or time data into a test
 * of whether an item's Id appears among the matching rows, read through the context given to the
 * constructor.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.QUAMELIO.Data.Access
{
    public partial class ItemOpenedDAO : ItemDAO<ItemOpened>
    {
        public ItemOpenedDAO(QUAMELIOContext context) : base(context)
        {
        }

        public override Expression<Func<ItemOpened, bool>> GeneralClause(
            int[] projectIds = null,
            RenlazaType[] types = null,
            int? customerId = null,
            int? companyId = null,
            int? ciId = null,
            int? userId = null,
            int? modelId = null,
            AccessLevel? level = AccessLevel.AdministrationProject,
            RepositoryType repository = RepositoryType.Project)
        {
            // With no arguments supplied, this seed is returned unchanged and every item matches.
            Expression<Func<ItemOpened, bool>> serviceExpression = x => true;

            if (types != null)
            {
                var includeOLAProject = false;
                if (types.Contains(RenlazaType.OlaProject))
                {
                    includeOLAProject = true;
                    // OlaProject is taken out of the list so that the Contains test matches only
                    // the other listed types; OlaProject is covered by the Or below.
                    types = types.Where(val => val != RenlazaType.OlaProject).ToArray();
                }

                serviceExpression = serviceExpression.And(x => types.Contains(x.Type));

                if (includeOLAProject)
                    serviceExpression = serviceExpression.Or(x => x.Type == RenlazaType.Project && x.AddBool1 == true);
            }

            if (customerId != null)
                serviceExpression = serviceExpression.And(x => x.CustomerId == customerId.Value);
            if (companyId != null)
                serviceExpression = serviceExpression.And(x => x.CompanyId == companyId.Value);
            if (ciId != null)
                serviceExpression = serviceExpression.And(x => x.CiId == ciId.Value);
            if (modelId != null)
                serviceExpression = serviceExpression.And(x => x.ModelId.Value == modelId.Value);

            // Only Administrator skips the project restriction; the default AdministrationProject
            // and a null level both keep it when projectIds are given.
            if (level != AccessLevel.Administrator && projectIds != null)
                serviceExpression = serviceExpression.And(x => projectIds.Contains(x.ProjectId.Value));

            if (level != null)
            {
                // Only Responsible and Project add a user condition, and only when userId is
                // given; any other level adds nothing here.
                switch (level)
                {
                    case AccessLevel.Responsible:
                        if (userId != null)
                            serviceExpression = serviceExpression.And(x => x.ResponsibleId.Value == userId.Value);
                        break;
                    case AccessLevel.Project:
                        if (userId != null)
                            serviceExpression = serviceExpression.And(x =>
                                context.UserGroups.Where(y => y.UserId == userId.Value).Select(y => y.GroupId)
                                    .Contains(x.GroupId.Value) ||
                                context.GroupUsers.Where(y => y.UserId == userId.Value).Select(y => y.GroupId)
                                    .Contains(x.GroupId.Value));
                        break;
                }
            }

            return serviceExpression;
        }

        [ExceptionCallHandler]
        public override Expression<Func<ItemOpened, bool>> AditionalClause(
            Expression<Func<FieldDataInfo, bool>> filter)
        {
            // An item matches when any FieldOpenedData row that passes the filter carries its Id.
            return x => context.FieldOpenedData.Where(filter).Select(y => y.ItemId).Contains(x.Id);
        }

        [ExceptionCallHandler]
        public override Expression<Func<ItemOpened, bool>> TimeClause(Expression<Func<TimeDataInfo, bool>> filter)
        {
            // Same membership test as AditionalClause, but against TimeOpenedDatas rows.
            return x => context.TimeOpenedDatas.Where(filter).Select(y => y.ItemId).Contains(x.Id);
        }
    }
}
