/*
 * Rewrites a filter expression tree so that a comparison of a Stage member with a constant
 * ServiceStage becomes the predicate the caller supplies for that stage. VisitBinary asks the
 * stagesClause function for that clause, passes its body to ReplaceExpressionVisitor with the
 * visitor's parameter, and negates it for inequality; other nodes are visited normally.
 */
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Class that analize filter from user and convert into db format
    /// E.g. Where(x => x.Stage == ServiceStage.Closed)
    /// Becomes the expression returned by the stages clause for ServiceStage.Closed
    /// </summary>
    public class StageVisitor<TEntityType> : ExpressionVisitor where TEntityType : class
    {
        private ParameterExpression _parameter;

        /// <summary>
        /// Maps a stage to the predicate that replaces its comparison; returning null leaves the
        /// node unchanged.
        /// </summary>
        private Func<ServiceStage, Expression<Func<TEntityType, bool>>> _stagesClause;

        public StageVisitor(ParameterExpression parameter, Func<ServiceStage, Expression<Func<TEntityType, bool>>> stagesClause)
        {
            _parameter = parameter;
            _stagesClause = stagesClause;
        }

        protected override Expression VisitBinary(BinaryExpression node)
        {
            Expression<Func<TEntityType, bool>> newClause = null;

            if ((node.NodeType == ExpressionType.Equal || node.NodeType == ExpressionType.NotEqual)
                && node.Left.NodeType == ExpressionType.MemberAccess && node.Right.NodeType == ExpressionType.Convert)
            {
                var left = (MemberExpression)node.Left;
                var right = (UnaryExpression)node.Right;

                // Only a member named Stage compared with a constant is rewritten; a non-constant
                // operand falls through to the base visit.
                if (left.Member.Name == "Stage" && right.Operand.NodeType == ExpressionType.Constant)
                {
                    var constantValue = (ServiceStage)((ConstantExpression)right.Operand).Value;

                    newClause = _stagesClause.Invoke(constantValue);
                }
            }

            if (newClause != null)
            {
                var replaced = new ReplaceExpressionVisitor(newClause.Parameters[0], _parameter).Visit(newClause.Body);
                // For NotEqual the whole replacement clause is negated, so Stage != X becomes not
                // X's clause.
                return node.NodeType == ExpressionType.NotEqual ? Expression.Not(replaced) : replaced;
            }

            return base.VisitBinary(node);
        }
    }
}
