/*
 * Builds LINQ filter expressions over items of type TEntityType. The text-based clauses parse a
 * Dynamic LINQ predicate string against a user, company or CI entity and pass the parsed lambda to
 * the expression overload of the same name. TimeClause turns a field name, a comparison operator
 * and a boxed value into a time-data predicate. Most fields go through the TimeClause overload
 * with the given time id; DefaultProgress goes through DefaultTimeClause, which ties time data to
 * the item's own model. Every result is an expression tree, so no data is read from the context
 * until a query that uses it is enumerated.
 */
namespace Renlaza.QUAMELIO.Data.Access
{
    using Renlaza.QUAMELIO.Data.Context;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.CMDB.Entities;
    using System;
    using System.Linq;
    using System.Linq.Dynamic.Core;
    using System.Linq.Expressions;

    /// <summary>
    /// Clase que gestiona la información de todos los items del negocio
    /// </summary>
    /// <typeparam name="TEntityType">tipo de entidad a utilizar</typeparam>
    public abstract partial class ItemDAO<TEntityType> : BaseDAO<TEntityType, QUAMELIOContext>
        where TEntityType : ItemInfo
    {
        /// <summary>
        /// Permite construir una expresión para obtener items con el tiempo sin ampliación de un ITS en particular
        /// </summary>
        /// <param name="filter">Filtro de la consulta</param>
        /// <returns>Expresión de la consulta</returns>
        public virtual Expression<Func<TEntityType, bool>> DefaultTimeClause(
            Expression<Func<TimeDataInfo, bool>> filter)
        {
            // An item matches when its Id is among the ItemIds of time-data rows that pass the
            // filter and whose TimeId equals the TimeId of the model with the item's ModelId. The
            // join keeps only rows of each item's own model, and it is evaluated per item because
            // the subquery refers to x. For example, an item with ModelId 7 only sees rows whose
            // TimeId matches model 7's TimeId.
            return x => (from timeData in this.context.TimeAllDatas.Where<TimeDataInfo>(filter)
                         join model in this.context.Models.Where(y => y.Id == x.ModelId) on timeData.TimeId equals model.TimeId
                         select timeData.ItemId).Contains(x.Id);
        }

        private Expression<Func<TEntityType, bool>> UserClause(string text, params object[] values)
        {
            return UserClause(DynamicExpressionParser.ParseLambda<UserInfo, bool>(ParsingConfig.Default, false, text, values));
        }

        /// <summary>
        /// Same path as UserClause, but the predicate text is written against CompanyInfo members.
        /// </summary>
        private Expression<Func<TEntityType, bool>> CompanyClause(string text, params object[] values)
        {
            return CompanyClause(DynamicExpressionParser.ParseLambda<CompanyInfo, bool>(ParsingConfig.Default, false, text, values));
        }

        /// <summary>
        /// Same path as UserClause, but the predicate text is written against CIInfo members.
        /// </summary>
        private Expression<Func<TEntityType, bool>> CiClause(string text, params object[] values)
        {
            return CiClause(DynamicExpressionParser.ParseLambda<CIInfo, bool>(ParsingConfig.Default, false, text, values));
        }

        /// <summary>
        /// Matches type with case-sensitive string equality. objectValue must box exactly the type
        /// each branch unboxes: int for Time, Progress and DefaultProgress, DateTime for
        /// EstimatedDate and EndDate, and bool for Complies.
        /// </summary>
        private Expression<Func<TEntityType, bool>> TimeClause(string type, int timeId, ExpressionType operatorType, object objectValue)
        {
            // Stays null when type matches no branch or the operator matches no case, so callers
            // get null rather than an exception in those cases.
            Expression<Func<TEntityType, bool>> expression = null;

            if (type == "Time")
            {
                // Unboxing needs an exact boxed int. A boxed long or short throws
                // InvalidCastException, and a null objectValue throws NullReferenceException.
                int value = (int)objectValue;

                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        // For example, timeId 3, GreaterThan and value 10 give the predicate
                        // TimeId == 3 && Time > 10. The captured locals live in the tree as
                        // closure fields, not as literal constants.
                        expression = TimeClause(x => x.TimeId == timeId && x.Time == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.Time != value);
                        break;
                    case ExpressionType.GreaterThan:
                        expression = TimeClause(x => x.TimeId == timeId && x.Time > value);
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.Time >= value);
                        break;
                    case ExpressionType.LessThan:
                        expression = TimeClause(x => x.TimeId == timeId && x.Time < value);
                        break;
                    case ExpressionType.LessThanOrEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.Time <= value);
                        break;
                    // Any operator outside the six comparisons, such as AndAlso or Add, falls
                    // through here and leaves expression null; the later switches behave the same
                    // way.
                    default:
                        break;
                }
            }
            else if (type == "Progress")
            {
                int value = (int)objectValue;

                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = TimeClause(x => x.TimeId == timeId && x.Progress == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.Progress != value);
                        break;
                    case ExpressionType.GreaterThan:
                        expression = TimeClause(x => x.TimeId == timeId && x.Progress > value);
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.Progress >= value);
                        break;
                    case ExpressionType.LessThan:
                        expression = TimeClause(x => x.TimeId == timeId && x.Progress < value);
                        break;
                    case ExpressionType.LessThanOrEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.Progress <= value);
                        break;
                    default:
                        break;
                }
            }
            else if (type == "DefaultProgress")
            {
                // Unlike the other int branches, this one never uses timeId. DefaultTimeClause
                // picks the time definition from each item's model, so Progress is compared
                // against that model's time data.
                int value = (int)objectValue;

                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = DefaultTimeClause(x => x.Progress == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = DefaultTimeClause(x => x.Progress != value);
                        break;
                    case ExpressionType.GreaterThan:
                        expression = DefaultTimeClause(x => x.Progress > value);
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        expression = DefaultTimeClause(x => x.Progress >= value);
                        break;
                    case ExpressionType.LessThan:
                        expression = DefaultTimeClause(x => x.Progress < value);
                        break;
                    case ExpressionType.LessThanOrEqual:
                        expression = DefaultTimeClause(x => x.Progress <= value);
                        break;
                    default:
                        break;
                }
            }
            else if (type == "EstimatedDate")
            {
                // Equal and NotEqual compare the full DateTime, time of day included. A value at
                // midnight therefore does not equal a stored value from later the same day.
                DateTime value = (DateTime)objectValue;

                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = TimeClause(x => x.TimeId == timeId && x.EstimatedDate == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.EstimatedDate != value);
                        break;
                    case ExpressionType.GreaterThan:
                        expression = TimeClause(x => x.TimeId == timeId && x.EstimatedDate > value);
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.EstimatedDate >= value);
                        break;
                    case ExpressionType.LessThan:
                        expression = TimeClause(x => x.TimeId == timeId && x.EstimatedDate < value);
                        break;
                    case ExpressionType.LessThanOrEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.EstimatedDate <= value);
                        break;
                    default:
                        break;
                }
            }
            else if (type == "EndDate")
            {
                DateTime value = (DateTime)objectValue;

                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = TimeClause(x => x.TimeId == timeId && x.EndDate == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.EndDate != value);
                        break;
                    case ExpressionType.GreaterThan:
                        expression = TimeClause(x => x.TimeId == timeId && x.EndDate > value);
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.EndDate >= value);
                        break;
                    case ExpressionType.LessThan:
                        expression = TimeClause(x => x.TimeId == timeId && x.EndDate < value);
                        break;
                    case ExpressionType.LessThanOrEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.EndDate <= value);
                        break;
                    default:
                        break;
                }
            }
            else if (type == "Complies")
            {
                // Only Equal and NotEqual are handled for this flag; ordering operators such as
                // GreaterThan reach default and return null.
                bool value = (bool)objectValue;

                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = TimeClause(x => x.TimeId == timeId && x.Complies == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = TimeClause(x => x.TimeId == timeId && x.Complies != value);
                        break;
                    default:
                        break;
                }
            }

            // Returned unchanged, so it is null for any type or operator combination not handled
            // above.
            return expression;
        }
    }
}
