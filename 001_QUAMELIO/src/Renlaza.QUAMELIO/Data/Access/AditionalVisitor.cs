/*
 * Rewrites LINQ predicate trees over TEntityType. Comparisons and Contains calls applied to the
 * result of AdditionalString, AdditionalDate, AdditionalInt or AdditionalBool calls, or to a
 * static call returning double, are handed to the fieldsClause delegate. The body of the lambda it
 * returns replaces the original node. Before that, the body is passed through
 * ReplaceExpressionVisitor together with the delegate lambda's parameter and the caller-supplied
 * parameter. Nodes that do not match go to the base visitor, which still descends into their
 * children.
 */
using Renlaza.ASMS.Entities;
using System;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class AditionalVisitor<TEntityType> : ExpressionVisitor where TEntityType : class
    {
        /// <summary>
        /// Passed to ReplaceExpressionVisitor, alongside the delegate lambda's own parameter, for
        /// every replacement this visitor makes.
        /// </summary>
        private ParameterExpression _parameter;

        /// <summary>
        /// Receives a type tag ("String", "DateTime", "Int32", "Double", "Boolean" or "Contains"),
        /// the field number from the call's first argument, the node type of the matched expression
        /// and the constant it is compared with; if it returns null, the node is visited as usual.
        /// </summary>
        private Func<string, int, ExpressionType, object, Expression<Func<TEntityType, bool>>> _fieldsClause;

        public AditionalVisitor(ParameterExpression parameter, Func<string, int, System.Linq.Expressions.ExpressionType, object, Expression<Func<TEntityType, bool>>> fieldsClause)
        {
            this._parameter = parameter;
            this._fieldsClause = fieldsClause;
        }

        /// <summary>
        /// Matches call(n) op constant, so x.AdditionalInt(3) &gt; 5 becomes _fieldsClause("Int32",
        /// 3, GreaterThan, 5); the branch is picked by the call's return type name, and every
        /// branch except Double also needs an instance call on a member access with the expected
        /// member name.
        /// </summary>
        protected override Expression VisitBinary(BinaryExpression node)
        {
            Expression<Func<TEntityType, bool>> whereExpression = null;

            if (node.Left.NodeType == ExpressionType.Call)
            {
                var leftNode = (MethodCallExpression)node.Left;

                if (leftNode.Type.Name == "String" && leftNode.Object != null && leftNode.Object.NodeType == ExpressionType.MemberAccess)
                {
                    var mExpression = (MemberExpression)leftNode.Object;
                    // Both the right operand and the call's first argument must be
                    // ConstantExpression nodes, otherwise these casts throw InvalidCastException.
                    var constExpression = (ConstantExpression)node.Right;
                    var field = (ConstantExpression)leftNode.Arguments[0];

                    if (mExpression.Member.Name == "AdditionalString")
                    {
                        whereExpression = _fieldsClause("String", (int)field.Value, node.NodeType, constExpression.Value);
                    }
                }
                else if (leftNode.Type.Name == "DateTime" && leftNode.Object != null && leftNode.Object.NodeType == ExpressionType.MemberAccess)
                {
                    var mExpression = (MemberExpression)leftNode.Object;
                    var constExpression = (ConstantExpression)node.Right;
                    var field = (ConstantExpression)leftNode.Arguments[0];

                    if (mExpression.Member.Name == "AdditionalDate")
                    {
                        whereExpression = _fieldsClause("DateTime", (int)field.Value, node.NodeType, constExpression.Value);
                    }
                }
                else if (leftNode.Type.Name == "Int32" && leftNode.Object != null && leftNode.Object.NodeType == ExpressionType.MemberAccess)
                {
                    var mExpression = (MemberExpression)leftNode.Object;
                    var constExpression = (ConstantExpression)node.Right;
                    var field = (ConstantExpression)leftNode.Arguments[0];

                    if (mExpression.Member.Name == "AdditionalInt")
                    {
                        // Convert.ToInt32 accepts any convertible numeric constant, whereas the
                        // (int) unboxing in the other branches needs a boxed int exactly.
                        whereExpression = _fieldsClause("Int32", Convert.ToInt32(field.Value), node.NodeType, constExpression.Value);
                    }
                }
                else if (leftNode.Type.Name == "Double" && leftNode.Object == null)
                {
                    var constExpression = (ConstantExpression)node.Right;
                    var field = (ConstantExpression)leftNode.Arguments[0];

                    whereExpression = _fieldsClause("Double", (int)field.Value, node.NodeType, constExpression.Value);
                }
                else if (leftNode.Type.Name == "Boolean" && leftNode.Object != null && leftNode.Object.NodeType == ExpressionType.MemberAccess)
                {
                    var mExpression = (MemberExpression)leftNode.Object;
                    var constExpression = (ConstantExpression)node.Right;
                    var field = (ConstantExpression)leftNode.Arguments[0];

                    if (mExpression.Member.Name == "AdditionalBool")
                    {
                        whereExpression = _fieldsClause("Boolean", (int)field.Value, node.NodeType, constExpression.Value);
                    }
                }
            }

            if (whereExpression != null)
            {
                // The delegate's predicate replaces the whole binary node, so its original
                // operands are not visited further.
                return new ReplaceExpressionVisitor(whereExpression.Parameters[0], _parameter).Visit(whereExpression.Body);
            }

            // On no match the base visitor walks both operands, which is how comparisons nested
            // inside && or || are still reached.
            return base.VisitBinary(node);
        }

        /// <summary>
        /// Matches x.AdditionalString(n).ToUpper().Contains(c) and passes the tag "Contains";
        /// node.NodeType here is ExpressionType.Call, not a comparison operator.
        /// </summary>
        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            if (node.Method.Name == "Contains")
            {
                if (node.Object != null && node.Object.NodeType == ExpressionType.Call)
                {
                    var leftNode = (MethodCallExpression)node.Object;

                    if (leftNode.Type.Name == "String" && leftNode.Method.Name == "ToUpper")
                    {
                        Expression<Func<TEntityType, bool>> whereExpression = null;

                        if (leftNode.Object.NodeType == ExpressionType.Call)
                        {
                            var leftLeftNode = (MethodCallExpression)leftNode.Object;

                            if (leftLeftNode.Type.Name == "String" && leftLeftNode.Object.NodeType == ExpressionType.MemberAccess)
                            {
                                var mExpression = (MemberExpression)leftLeftNode.Object;
                                var constExpression = (ConstantExpression)node.Arguments[0];
                                var field = (ConstantExpression)leftLeftNode.Arguments[0];

                                if (mExpression.Member.Name == "AdditionalString")
                                {
                                    whereExpression = _fieldsClause("Contains", (int)field.Value, node.NodeType, constExpression.Value);
                                }
                            }
                        }

                        if (whereExpression != null)
                        {
                            return new ReplaceExpressionVisitor(whereExpression.Parameters[0], _parameter).Visit(whereExpression.Body);
                        }
                    }
                }
            }

            // Any other call, including Contains calls of other shapes, is visited normally.
            return base.VisitMethodCall(node);
        }
    }
}
