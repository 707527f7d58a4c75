/*
 * Rewrites a LINQ filter tree over TEntityType by handing recognised comparisons and
 * ToUpper().Contains searches to five callbacks supplied at construction, then putting the
 * predicate each returns in place of the original node. Comparisons and searches on an accessor
 * call such as AdditionalString(n) go to _fieldsClause or _timesClause with a tag, the accessor's
 * integer argument, the operator and the compared value. Those on a member of a Customer, Company
 * or Ci navigation go to the matching clause callback as text with the navigation prefix removed,
 * plus a parameter array. Each returned lambda has its parameter replaced by the shared
 * _parameter, so it fits inside the enclosing lambda. Nodes that match no pattern, or whose
 * callback returns null, get default visiting.
 */
namespace Renlaza.QUAMELIO.Data.Access
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    using Renlaza.ASMS.Entities;
    
    /// <summary>
    /// The outer lambda must be built over the same _parameter given here, since substituted bodies
    /// refer to it directly.
    /// </summary>
    public class DinamicExpressionVisitor<TEntityType> : ExpressionVisitor
        where TEntityType : class
    {
        #region Private attributes
        // Parámetro del lado izquierdo de la expresión
        private ParameterExpression _parameter;

        // Funcion para validar los atributos de tipo fecha, entero y cadena
        private Func<string, int, ExpressionType, object, Expression<Func<TEntityType, bool>>> _fieldsClause;

        // Función para validar los tiempos
        private Func<string, int, ExpressionType, object, Expression<Func<TEntityType, bool>>> _timesClause;

        // Funcion para validar el usuario
        private Func<string, object[], Expression<Func<TEntityType, bool>>> _userClause;

        // Funcion para validar la compañía
        private Func<string, object[], Expression<Func<TEntityType, bool>>> _companyClause;

        // Funcion para validar el Ci
        private Func<string, object[], Expression<Func<TEntityType, bool>>> _ciClause;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the parameter and callbacks without checking them; a null callback only fails
        /// when a node of its kind is visited.
        /// </summary>
        public DinamicExpressionVisitor(ParameterExpression parameter, Func<string, int, ExpressionType, object, Expression<Func<TEntityType, bool>>> fieldsClause, Func<string, int, ExpressionType, object, Expression<Func<TEntityType, bool>>> timesClause, Func<string, object[], Expression<Func<TEntityType, bool>>> userClause, Func<string, object[], Expression<Func<TEntityType, bool>>> companyClause, Func<string, object[], Expression<Func<TEntityType, bool>>> ciClause)
        {
            this._parameter = parameter;
            this._fieldsClause = fieldsClause;
            this._timesClause = timesClause;
            this._userClause = userClause;
            this._companyClause = companyClause;
            this._ciClause = ciClause;
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Two tests run in turn, one for a call on the left and one for a member access on the
        /// left; a node cannot be both, so at most one can set the result.
        /// </summary>
        protected override Expression VisitBinary(BinaryExpression node)
        {
            Expression<Func<TEntityType, bool>> expression = null;

            // Only shapes like x.AdditionalInt(3) > 5 with a literal on the right match; a
            // captured variable on the right is a member access or convert node and falls through
            // to default visiting.
            if (node.Left.NodeType == ExpressionType.Call && node.Right.NodeType == ExpressionType.Constant)
            {
                Expression<Func<TEntityType, bool>> tempExpression = null;
                MethodCallExpression callNode = (MethodCallExpression) node.Left;
                ConstantExpression constantRight = (ConstantExpression)node.Right;

                // The branch is picked by the short type name of the call's result, and the
                // accessor's first argument must itself be a ConstantExpression or the casts below
                // throw.
                if (callNode.Type.Name == "String" && callNode.Object != null && callNode.Object.NodeType == ExpressionType.MemberAccess)
                {
                    // M = Method / G = Member / P = Param
                    // M: _Parameter.AdditionalString(Int32).Equals("algo")
                    // G: _Parameter.AdditionalString -- P: Int32
                    MemberExpression objectExpression = (MemberExpression) callNode.Object;
                    // Arguments[0] is the accessor index: x.AdditionalString(4) == "abc" reaches
                    // _fieldsClause as ("String", 4, Equal, "abc").
                    ConstantExpression param = (ConstantExpression)callNode.Arguments[0];

                    if (objectExpression.Member.Name == "AdditionalString")
                    {
                        tempExpression = this._fieldsClause("String", (int)param.Value, node.NodeType, constantRight.Value);
                    }
                }
                else if (callNode.Type.Name == "DateTime" && callNode.Object != null && callNode.Object.NodeType == ExpressionType.MemberAccess)
                {
                    // M = Method / G = Member / P = Param
                    // M: _Parameter.AdditionalDate(Int32). >、>=、< or <=
                    // G: _Parameter.AdditionalDate -- P: Int32
                    MemberExpression objectExpression = (MemberExpression)callNode.Object;
                    ConstantExpression param = (ConstantExpression)callNode.Arguments[0];

                    #region Fields
                    if (objectExpression.Member.Name == "AdditionalDate")
                    {
                        // The (int) cast unboxes and needs a boxed int, whereas the time branches
                        // use Convert.ToInt32, which also takes other numeric types.
                        tempExpression = this._fieldsClause("DateTime", (int)param.Value, node.NodeType, constantRight.Value);
                    }
                    #endregion
                    #region Times
                    else if (objectExpression.Member.Name == "TimeEstimatedDate")
                    {
                        // Time callbacks get a tag naming the accessor instead of a type name,
                        // with the integer argument passed on unchanged.
                        tempExpression = this._timesClause("EstimatedDate", Convert.ToInt32(param.Value), node.NodeType, constantRight.Value);
                    }
                    else if (objectExpression.Member.Name == "TimeEndDate")
                    {
                        tempExpression = this._timesClause("EndDate", Convert.ToInt32(param.Value), node.NodeType, constantRight.Value);
                    }
                    #endregion
                }
                else if (callNode.Type.Name == "Int32" && callNode.Object != null && callNode.Object.NodeType == ExpressionType.MemberAccess)
                {
                    // M = Method / G = Member / P = Param
                    // M: _Parameter.AdditionalInt(Int32). >、>=、< or <=
                    // G: _Parameter.AdditionalInt -- P: Int32
                    MemberExpression objectExpression = (MemberExpression)callNode.Object;
                    ConstantExpression param = (ConstantExpression)callNode.Arguments[0];

                    #region Fields
                    if (objectExpression.Member.Name == "AdditionalInt")
                    {
                        tempExpression = this._fieldsClause("Int32", Convert.ToInt32(param.Value), node.NodeType, constantRight.Value);
                    }
                    #endregion
                    #region Times
                    else if (objectExpression.Member.Name == "Time")
                    {
                        tempExpression = this._timesClause("Time", Convert.ToInt32(param.Value), node.NodeType, constantRight.Value);
                    }
                    else if (objectExpression.Member.Name == "TimeProgress")
                    {
                        int intParamValue = Convert.ToInt32(param.Value);
                        // An index of -1 selects the DefaultProgress tag and still passes -1:
                        // x.TimeProgress(-1) >= 50 becomes _timesClause("DefaultProgress", -1,
                        // GreaterThanOrEqual, 50).
                        if (intParamValue != -1)
                        {
                            tempExpression = this._timesClause("Progress", intParamValue, node.NodeType, constantRight.Value);
                        }
                        else
                        {
                            tempExpression = this._timesClause("DefaultProgress", intParamValue, node.NodeType, constantRight.Value);
                        }
                    }
                    #endregion
                }
                else if (callNode.Type.Name == "Double")
                {
                    // Unlike the other branches, a Double call only matches when it has no
                    // instance object, and the method's name is not checked, so any static call
                    // returning double with a constant first argument goes to _fieldsClause.
                    if (callNode.Object == null)
                    {
                        // M = Method / G = Member / P = Param
                        // M: AdditionalDouble(Int32). >、>=、< or <=
                        // G: -- P: Int32
                        ConstantExpression param = (ConstantExpression)callNode.Arguments[0];

                        tempExpression = this._fieldsClause("Double", (int)param.Value, node.NodeType, constantRight.Value);
                    }
                }
                else if (callNode.Type.Name == "Boolean")
                {
                    if (callNode.Object != null && callNode.Object.NodeType == ExpressionType.MemberAccess)
                    {
                        // M = Method / G = Member / P = Param
                        // M: _Parameter.AdditionalBool(Int32). >、>=、< or <=
                        // G: _Parameter.AdditionalBool -- P: Int32
                        MemberExpression objectExpression = (MemberExpression)callNode.Object;
                        ConstantExpression param = (ConstantExpression)callNode.Arguments[0];

                        #region Fields
                        if (objectExpression.Member.Name == "AdditionalBool")
                        {
                            tempExpression = this._fieldsClause("Boolean", (int)param.Value, node.NodeType, constantRight.Value);
                        }
                        #endregion
                        #region Times
                        else if (objectExpression.Member.Name == "TimeComplies")
                        {
                            // TimeComplies uses the time callback with the Complies tag, while
                            // AdditionalBool uses the field callback with Boolean.
                            tempExpression = this._timesClause("Complies", Convert.ToInt32(param.Value), node.NodeType, constantRight.Value);
                        }
                        #endregion
                    }
                }

                // If no branch matched, tempExpression is still null and the node falls to default
                // visiting below.
                expression = tempExpression;
            }

            // Handles comparisons on a second-level member such as x.Customer.Name == "abc", where
            // the inner member's name picks the callback.
            if (node.Left.NodeType == ExpressionType.MemberAccess)
            {
                Expression<Func<TEntityType, bool>> tempExpression = null;
                MemberExpression leftExpression = (MemberExpression)node.Left;

                // Only two-level chains qualify; in x.Name == "abc" the inner expression is the
                // parameter, so the node is left alone.
                if (leftExpression.Expression.NodeType == ExpressionType.MemberAccess)
                {
                    MemberExpression expression3 = (MemberExpression)leftExpression.Expression;
                    
                    // The list stays empty unless a nullable DateTime comparison is rewritten
                    // below, and it is what reaches the callback as its array.
                    List<object> parameters = new List<object>();

                    if (expression3.Member.Name == "Customer")
                    {
                        // The clause is the node's printed text with the parameter and navigation
                        // prefix cut out: with parameter i, (i.Customer.Name == "abc") becomes
                        // (Name == "abc"); this relies on _parameter printing the same name as the
                        // parameter in the visited tree.
                        string whereClause = node.ToString().Replace(_parameter.ToString() + ".Customer.", "");
                        if (node.Right.NodeType == ExpressionType.Convert)
                        {
                            UnaryExpression unaryRightExpression = (UnaryExpression)node.Right;
                            // For a nullable DateTime right side, the text Convert(operand) is
                            // replaced with DateTime.Parse("operand"), and Generic.ParseDatetime
                            // then gets that text and the parameters list, its result becoming the
                            // new clause.
                            if (unaryRightExpression.Type == typeof(DateTime?))
                            {
                                whereClause = whereClause.Replace(
                                    "Convert(" + unaryRightExpression.Operand.ToString() + ")",
                                    "DateTime.Parse(\"" + unaryRightExpression.Operand.ToString() + "\")");
                                whereClause = Generic.ParseDatetime(whereClause, parameters);
                            }
                        }
                        tempExpression = this._userClause(whereClause, parameters.ToArray());
                    }
                    else if (expression3.Member.Name == "Company")
                    {
                        // Same rewrite as the Customer branch, with the Company prefix removed.
                        string whereClause = node.ToString().Replace(_parameter.ToString() + ".Company.", "");
                        if (node.Right.NodeType == ExpressionType.Convert)
                        {
                            UnaryExpression unaryRightExpression = (UnaryExpression)node.Right;
                            if (unaryRightExpression.Type == typeof(DateTime?))
                            {
                                whereClause = whereClause.Replace(
                                    "Convert(" + unaryRightExpression.Operand.ToString() + ")",
                                    "DateTime.Parse(\"" + unaryRightExpression.Operand.ToString() + "\")");
                                whereClause = Generic.ParseDatetime(whereClause, parameters);
                            }
                        }
                        tempExpression = this._companyClause(whereClause, parameters.ToArray());
                    }
                    else if (expression3.Member.Name == "Ci")
                    {
                        // Same rewrite again, with the Ci prefix removed.
                        string whereClause = node.ToString().Replace(_parameter.ToString() + ".Ci.", "");
                        if (node.Right.NodeType == ExpressionType.Convert)
                        {
                            UnaryExpression unaryRightExpression = (UnaryExpression)node.Right;
                            if (unaryRightExpression.Type == typeof(DateTime?))
                            {
                                whereClause = whereClause.Replace(
                                    "Convert(" + unaryRightExpression.Operand.ToString() + ")",
                                    "DateTime.Parse(\"" + unaryRightExpression.Operand.ToString() + "\")");
                                whereClause = Generic.ParseDatetime(whereClause, parameters);
                            }
                        }
                        tempExpression = this._ciClause(whereClause, parameters.ToArray());
                    }
                }

                // Assigned even when null; this cannot undo the first block, which only runs for a
                // call on the left.
                expression = tempExpression;
            }

            if (expression != null)
            {
                // The callback lambda has its own parameter, so it is swapped for _parameter and
                // only the body is returned in place of the comparison; this visitor does not
                // visit the returned body again.
                return new ReplaceExpressionVisitor(expression.Parameters[0], this._parameter).Visit(expression.Body);
            }
            else
            {
                // Default visiting still visits the children, so a matching comparison nested
                // inside && or || is reached this way.
                return base.VisitBinary(node);
            }
        }

        /// <summary>
        /// Matches case-insensitive searches written as ...ToUpper().Contains(value), either on an
        /// AdditionalString accessor or on a member of Customer, Company or Ci.
        /// </summary>
        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            if (node.Method.Name == "Contains" && node.Object != null && node.Object.NodeType == ExpressionType.Call)
            {
                // 1. Primero valida que el Method.Name sea Contains y que el Objeto sea una llamada (Call) a
                //    otro metodo, esta información se almacena en la variable MethodCallExpression node.
                MethodCallExpression methodCall = (MethodCallExpression)node.Object;
                if (methodCall.Type.Name == "String" && methodCall.Method.Name == "ToUpper")
                {
                    Expression<Func<TEntityType, bool>> tempExpression = null;

                    // A call under ToUpper means the accessor form; a member access means the
                    // navigation form.
                    if (methodCall.Object.NodeType == ExpressionType.Call)
                    {
                        // M = Method / G = Member / P = Param
                        // _Parameter.AdditionalString(Int32).ToUpper().Contains("algo", Boolean)
                        // G: _Parameter.AdditionalString -- P: Int32
                        MethodCallExpression objectToUpper = (MethodCallExpression)methodCall.Object;

                        if (objectToUpper.Type.Name == "String" && objectToUpper.Object.NodeType == ExpressionType.MemberAccess)
                        {
                            MemberExpression methodCallExpression = (MemberExpression)objectToUpper.Object;
                            // The search value may be a closure variable and not a literal; then
                            // the argument is compiled into a lambda and run once to take its
                            // current value as a constant.
                            ConstantExpression constantExpressionRight = node.Arguments[0] as ConstantExpression ?? Expression.Constant(Expression.Lambda(node.Arguments[0]).Compile().DynamicInvoke());
                            ConstantExpression constantExpressionLeft = (ConstantExpression)objectToUpper.Arguments[0];

                            if (methodCallExpression.Member.Name == "AdditionalString")
                            {
                                // node.NodeType is always Call here, so the callback learns the
                                // operation only from the Contains tag.
                                tempExpression = this._fieldsClause("Contains", (int)constantExpressionLeft.Value, node.NodeType, constantExpressionRight.Value);
                            }
                        }
                    }
                    else if (methodCall.Object.NodeType == ExpressionType.MemberAccess)
                    {
                        MemberExpression objectExpression = (MemberExpression)methodCall.Object;

                        if (objectExpression.Expression.NodeType == ExpressionType.MemberAccess)
                        {
                            MemberExpression expression3 = (MemberExpression)objectExpression.Expression;
                            // Nothing adds to this list in this method, so these callbacks always
                            // get an empty array.
                            List<object> parameters = new List<object>();

                            if (expression3.Member.Name == "Customer")
                            {
                                // The text passed is the whole call minus the prefix:
                                // i.Customer.Name.ToUpper().Contains("AB") becomes
                                // Name.ToUpper().Contains("AB").
                                tempExpression = this._userClause(node.ToString().Replace(_parameter.ToString() + ".Customer.", ""), parameters.ToArray());
                            }
                            else if (expression3.Member.Name == "Company")
                            {
                                tempExpression = this._companyClause(node.ToString().Replace(_parameter.ToString() + ".Company.", ""), parameters.ToArray());
                            }
                            else if (expression3.Member.Name == "Ci")
                            {
                                tempExpression = this._ciClause(node.ToString().Replace(_parameter.ToString() + ".Ci.", ""), parameters.ToArray());
                            }
                        }
                    }

                    if (tempExpression != null)
                    {
                        // Same parameter swap as in VisitBinary; the body replaces the whole
                        // Contains call.
                        return new ReplaceExpressionVisitor(tempExpression.Parameters[0], this._parameter).Visit(tempExpression.Body);
                    }
                }
            }

            // Any other call, including a matched shape whose callback returned null, gets default
            // visiting of its object and arguments.
            return base.VisitMethodCall(node);
        }
        #endregion
    }
}
