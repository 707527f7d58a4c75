/*
 * Item queries can be filtered by a user-written text expression, which is turned into a LINQ
 * predicate over the item entity type. ParsedClause rewrites helper calls such as Fields.GetInt(
 * and Times.GetTime( into plain member calls that Dynamic LINQ can parse, and moves date literals
 * into positional parameters. It then parses the text into a lambda and passes that lambda to
 * DinamicExpressionVisitor together with AditionalClause and the time, user, company and CI clause
 * builders. AditionalClause turns a field type name, field id, operator and value into a predicate
 * over a field row. The CountGroup overloads AND such predicates with GeneralClause before
 * grouping and counting in the base class.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Item data acess object base class
    /// </summary>
    /// <typeparam name="TEntityType"></typeparam>
    public abstract partial class ItemDAO<TEntityType> : BaseDAO<TEntityType, QUAMELIOContext>
        where TEntityType : ItemInfo
    {
        /// <summary>
        /// Clause to filter by additional fields
        /// </summary>
        /// <param name="type"></param>
        /// <param name="fieldId"></param>
        /// <param name="operatorType"></param>
        /// <param name="objectValue"></param>
        /// <returns></returns>
        private Expression<Func<TEntityType, bool>> AditionalClause(string type, int fieldId, ExpressionType operatorType, object objectValue)
        {
            // The field row is matched on both FieldId and the column for its type. For example,
            // type "Int32", fieldId 7, GreaterThan and a boxed 5 become x => x.FieldId == 7 &&
            // x.IntValue > 5, passed to the lambda overload of AditionalClause. The result stays
            // null whenever no branch or case below assigns it.
            Expression<Func<TEntityType, bool>> expression = null;
            // Type names are compared with case-sensitive string equality, so "string" or "int"
            // match no branch and the method returns null.
            if (type == "String")
            {
                // A direct cast, so objectValue must be a string or null; any other boxed type
                // throws InvalidCastException.
                string value = (string)objectValue;
                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.StringValue == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.StringValue != value);
                        break;
                    default:
                        break;
                }

            }
            else if (type == "Contains")
            {
                string value = (string)objectValue;
                // operatorType is not consulted here: the stored StringValue is upper-cased and
                // tested for containing value exactly as it was passed in.
                expression = AditionalClause(x => x.FieldId == fieldId && x.StringValue.ToUpper().Contains(value));

            }
            else if (type == "DateTime")
            {
                // Unboxing needs the exact boxed type, so a boxed DateTimeOffset or a string
                // throws instead of converting.
                DateTime value = (DateTime)objectValue;
                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue != value);
                        break;
                    case ExpressionType.GreaterThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue > value);
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue >= value);
                        break;
                    case ExpressionType.LessThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue < value);
                        break;
                    case ExpressionType.LessThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue <= value);
                        break;
                    default:
                        break;
                }
            }
            else if (type == "Int32")
            {
                // A boxed long or short is not converted and throws InvalidCastException; only a
                // boxed int unboxes to int here.
                int value = (int)objectValue;
                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue != value);
                        break;
                    case ExpressionType.GreaterThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue > value);
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue >= value);
                        break;
                    case ExpressionType.LessThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue < value);
                        break;
                    case ExpressionType.LessThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue <= value);
                        break;
                    default:
                        break;
                }
            }
            else if (type == "Double")
            {
                // Only a boxed double is accepted; a boxed float or decimal throws, even though
                // FloatValue is compared as a double.
                Double value = (Double)objectValue;
                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue != value);
                        break;
                    case ExpressionType.GreaterThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue > value);
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue >= value);
                        break;
                    case ExpressionType.LessThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue < value);
                        break;
                    case ExpressionType.LessThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue <= value);
                        break;
                    default:
                        break;
                }
            }
            else if (type == "Boolean")
            {
                // Only Equal and NotEqual are handled for booleans; ordering operators leave the
                // expression null.
                bool value = (bool)objectValue;
                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.BoolValue == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.BoolValue != value);
                        break;
                    default:
                        break;
                }
            }
            // Returns null for an unknown type name, and for an operator the type's switch does
            // not handle.
            return expression;
        }

        /// <summary>
        /// Create a query for the where clause from the specified text
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public override Expression<Func<TEntityType, bool>> ParsedClause(string text)
        {
            // The seed predicate matches everything, so null, empty or whitespace text filters
            // nothing out.
            Expression<Func<TEntityType, bool>> ClauseParsed = x => true;

            // Whitespace-only text is treated like no text, so the parser is never called with it.
            if (!string.IsNullOrWhiteSpace(text))
            {
                // ParseDatetime fills this list, and its items are later given to the parser as
                // positional values, so @0, @1 and so on in the text refer to them in list order.
                var parameters = new List<object>();

                // Convert all the dates in the specified string
                text = Generic.ParseDatetime(text, parameters);
                // Each helper is rewritten to a call on an entity member so that the parser
                // accepts it, e.g. "Fields.GetInt(5) > 3" becomes
                // "Fields.AdditionalInt.CompareTo(5) > 3". The replacements are ordinal and
                // case-sensitive, so "fields.getint(" is left as written.
                text = text.Replace("Fields.GetString(", "Fields.AdditionalString.Remove(");
                text = text.Replace("Fields.GetDate(", "Fields.AdditionalDate.AddYears(");
                text = text.Replace("Fields.GetInt(", "Fields.AdditionalInt.CompareTo(");
                text = text.Replace("Fields.GetFloat(", "Convert.ToDouble(");
                text = text.Replace("Fields.GetBool(", "Fields.AdditionalBool.Equals(");

                // Time helpers are rewritten the same way onto members of Times, keeping the
                // call's argument and closing bracket as written.
                text = text.Replace("Times.GetTime(", "Times.Time.CompareTo(");
                text = text.Replace("Times.GetProgress(", "Times.TimeProgress.CompareTo(");
                text = text.Replace("Times.GetEstimatedDate(", "Times.TimeEstimatedDate.AddYears(");
                text = text.Replace("Times.GetEndDate(", "Times.TimeEndDate.AddYears(");
                text = text.Replace("Times.GetComplies(", "Times.TimeComplies.Equals(");

                // The check uses exact type equality, so CurrentProgress is rewritten only when
                // TEntityType is ItemOpened itself, not a subclass of it; for other types the word
                // is left for the parser as is.
                if (typeof(TEntityType) == typeof(ItemOpened))
                {
                    text = text.Replace("CurrentProgress", "Times.TimeProgress.CompareTo(-1)");
                }
                // Every ".GetValueOrDefault()" is removed, so the parser sees the bare member.
                // After this step the text is parsed into a lambda and ANDed with the seed, and
                // the visitor is handed the combined lambda's own parameter along with the clause
                // builders.
                text = text.Replace(".GetValueOrDefault()", "");

                // Conver the string os the specified lambda expression
                ClauseParsed = ClauseParsed.And(DynamicExpressionParser.ParseLambda<TEntityType, bool>(ParsingConfig.Default, false, text, parameters.ToArray()));

                // Validate is additional fields were called using a type and an, optional, id
                ClauseParsed = (Expression<Func<TEntityType, bool>>)new DinamicExpressionVisitor<TEntityType>(ClauseParsed.Parameters[0], AditionalClause, TimeClause, UserClause, CompanyClause, CiClause).Visit(ClauseParsed);
            }

            // For non-blank text this is the predicate as returned by the visitor; for blank text
            // it is the match-all seed.
            return ClauseParsed;
        }

        /// <summary>
        /// Count a selector by group using a text expression without concats
        /// </summary>
        /// <typeparam name="TSelectorType"></typeparam>
        /// <param name="keySelector"></param>
        /// <param name="text"></param>
        /// <param name="filter"></param>
        /// <param name="projectIds"></param>
        /// <param name="types"></param>
        /// <param name="customerId"></param>
        /// <param name="companyId"></param>
        /// <param name="ciId"></param>
        /// <param name="userId"></param>
        /// <param name="modelId"></param>
        /// <param name="level"></param>
        /// <param name="repository"></param>
        /// <returns></returns>
        public Dictionary<TSelectorType, int> CountGroup<TSelectorType>(Expression<Func<TEntityType, TSelectorType>> keySelector, string text, string filter, 
            int[] projectIds = null, RenlazaType[] types = null, int? customerId = null, int? companyId = null, int? ciId = null, 
            int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.None, RepositoryType repository = RepositoryType.Task)
        {
            // The free-text search from WhereClause, the parsed filter and the general scope
            // clause are all ANDed, so an item is counted only if it passes all three; a blank
            // filter adds nothing, since ParsedClause returns x => true. With the defaults, level
            // is AccessLevel.None and repository is RepositoryType.Task.
            return base.CountGroup(keySelector, WhereClause(text).And(ParsedClause(filter).And(GeneralClause(projectIds, types, customerId, companyId, ciId, userId, modelId, level, repository))));
        }

        /// <summary>
        /// Count a selector by group using a filter expression without concats
        /// </summary>
        /// <typeparam name="TSelectorType"></typeparam>
        /// <param name="keySelector"></param>
        /// <param name="filter"></param>
        /// <param name="projectIds"></param>
        /// <param name="types"></param>
        /// <param name="customerId"></param>
        /// <param name="companyId"></param>
        /// <param name="ciId"></param>
        /// <param name="userId"></param>
        /// <param name="modelId"></param>
        /// <param name="level"></param>
        /// <param name="repository"></param>
        /// <returns></returns>
        public Dictionary<TSelectorType, int> CountGroup<TSelectorType>(Expression<Func<TEntityType, TSelectorType>> keySelector, Expression<Func<TEntityType, bool>> filter, 
            int[] projectIds = null, RenlazaType[] types = null, int? customerId = null, int? companyId = null, int? ciId = null, 
            int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.None, RepositoryType repository = RepositoryType.Task)
        {
            // Takes a predicate that is already built, so no text parsing or helper rewriting is
            // done; the predicate is only ANDed with GeneralClause before the base class groups
            // and counts.
            return base.CountGroup(keySelector, filter.And(GeneralClause(projectIds, types, customerId, companyId, ciId, userId, modelId, level, repository)));
        }
    }
}
