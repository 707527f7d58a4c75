/*
 * Edits boolean condition formulas written as text such as "C1 && (C2 || C3)", where each Cn names
 * a condition by its numeric id. Every public method follows the same path. Parse rewrites each Cn
 * into Convert.ToBoolean(n), compiles the text with Dynamic LINQ into an expression tree and
 * strips constant operands. A private ExpressionVisitor then deletes, adds or re-joins leaves by
 * id, and ToString turns the tree back into Cn text using && and ||. ConvertList instead flattens
 * the tree into an ordered list of SearchCondition rows with levels and left/right ids, and each
 * call builds its own visitor, so no state is shared between calls.
 */
using Renlaza.ASMS.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Linq.Dynamic.Core;
using System.Text.RegularExpressions;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="ContiotionsTree" /> class.
    /// </summary>
    public class ContiotionsTree
    {
        /// <summary>
        /// defines the <see cref="DeleteConditionVisitor" /> class.
        /// </summary>
        private class DeleteConditionVisitor : ExpressionVisitor
        {
            /// <summary>
            /// defines the _conditionId.
            /// </summary>
            private int _conditionId;

            /// <summary>
            /// initialice a new instance of the <see cref="DeleteConditionVisitor"/> class.
            /// </summary>
            public DeleteConditionVisitor(int conditionId)
            {
                _conditionId = conditionId;
            }

            /// <summary>
            /// Visits binary.
            /// </summary>
            protected override Expression VisitBinary(BinaryExpression node)
            {
                // Children are visited first, so a deleted leaf comes back as null. The binary
                // then collapses to whichever side survives: deleting 2 from (C1 && (C2 || C3))
                // leaves (C1 && C3). When both sides are gone, null bubbles up to the parent.
                var left = this.Visit(node.Left);
                var right = this.Visit(node.Right);

                if (left == null && right == null)
                {
                    return null;
                }

                if (left == null)
                {
                    return right;
                }

                if (right == null)
                {
                    return left;
                }

                // The binary is rebuilt with the same operator, lift flag and method only when
                // both sides remain.
                return Expression.MakeBinary(node.NodeType, left, right, node.IsLiftedToNull, node.Method);
            }

            /// <summary>
            /// Visits method call.
            /// </summary>
            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                // Only Convert.ToBoolean calls are leaves. The name test runs first, so the first
                // argument is cast to a constant int only for those calls. Returning null marks
                // the leaf for removal in VisitBinary. If the whole tree is that leaf, the result
                // is null and ToString yields an empty string.
                if (node.Method.Name == "ToBoolean" && (int)((ConstantExpression)node.Arguments[0]).Value == _conditionId)
                {
                    return null;
                }
                else
                {
                    return node;
                }
            }
        }

        /// <summary>
        /// defines the <see cref="CleanConditionVisitor" /> class.
        /// </summary>
        private class CleanConditionVisitor : ExpressionVisitor
        {
            /// <summary>
            /// initialice a new instance of the <see cref="CleanConditionVisitor"/> class.
            /// </summary>
            public CleanConditionVisitor()
            {
            }

            /// <summary>
            /// Visits binary.
            /// </summary>
            protected override Expression VisitBinary(BinaryExpression node)
            {
                // Runs on every freshly parsed tree, so literal true/false operands never reach
                // the other visitors. A binary with one constant side collapses to the other side,
                // e.g. C1 && true becomes C1. A binary whose sides are both constant, or one
                // constant and one removed, becomes null. A constant standing alone at the root is
                // not a binary and is left as it is.
                var left = this.Visit(node.Left);
                var right = this.Visit(node.Right);

                if (left == null && right == null)
                {
                    return null;
                }

                if (left == null)
                {
                    if (right.NodeType == ExpressionType.Constant)
                    {
                        return null;
                    }

                    return right;
                }

                if (right == null)
                {
                    if (left.NodeType == ExpressionType.Constant)
                    {
                        return null;
                    }

                    return left;
                }

                if (left.NodeType == ExpressionType.Constant && right.NodeType == ExpressionType.Constant)
                {
                    return null;
                }
                else
                {
                    if (left.NodeType == ExpressionType.Constant)
                    {
                        return right;
                    }

                    if (right.NodeType == ExpressionType.Constant)
                    {
                        return left;
                    }
                }

                return Expression.MakeBinary(node.NodeType, left, right, node.IsLiftedToNull, node.Method);
            }
        }

        /// <summary>
        /// defines the <see cref="AddConditionVisitor" /> class.
        /// </summary>
        private class AddConditionVisitor : ExpressionVisitor
        {
            /// <summary>
            /// defines the _conditionId.
            /// </summary>
            private int _conditionId;

            /// <summary>
            /// defines the _parentId.
            /// </summary>
            private int? _parentId;

            /// <summary>
            /// defines the _conector.
            /// </summary>
            private string _conector;

            /// <summary>
            /// initialice a new instance of the <see cref="AddConditionVisitor"/> class.
            /// </summary>
            public AddConditionVisitor(int conditionId, int? parentId, string conector)
            {
                _conditionId = conditionId;
                _parentId = parentId;
                _conector = conector;
            }

            /// <summary>
            /// Visits method call.
            /// </summary>
            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                // Every call carrying the parent id is replaced by (parent connector new). For
                // example, parent 2 with || and new id 5 turns C1 && C2 into (C1 && (C2 || C5)).
                if (node.Method.Name == "ToBoolean")
                {
                    int conditionId = (int)((ConstantExpression)node.Arguments[0]).Value;

                    if (_parentId.HasValue && conditionId == _parentId.Value)
                    {
                        return AttachNode(node, _conector, _conditionId);
                    }
                }
                return node;
            }

            /// <summary>
            /// defines the nodeVisit.
            /// </summary>
            /// <param name="node">node to visit</param>
            public override Expression Visit(Expression node)
            {
                // Without a parent, the new leaf is joined to the root, and base.Visit is skipped
                // so nothing below is visited: AddNode(5, null, "&&", "C1 || C2") gives ((C1 ||
                // C2) && C5). With a parent, base.Visit walks the tree and re-enters this override
                // for every child.
                if (!_parentId.HasValue)
                {
                    return AttachNode(node, _conector, _conditionId);
                }

                return base.Visit(node);
            }

            /// <summary>
            /// defines the new node to add.
            /// </summary>
            /// <param name="id">tree id</param>
            private Expression NewNode(int id)
            {
                // Builds the leaf through the outer Parse, so it has the same
                // Convert.ToBoolean(id) shape that the other visitors and ToString look for.
                return Parse("Convert.ToBoolean(" + id.ToString() + ")");
            }

            /// <summary>
            /// defines the attach node.
            /// </summary>
            /// <param name="node">node</param>
            /// <param name="conector">conect</param>
            /// <param name="id">id node</param>
            private Expression AttachNode(Expression node, string conector, int id)
            {
                // An empty tree (from blank text) or a lone constant is replaced by the new leaf
                // alone, and the connector is ignored.
                if (node == null)
                {
                    return NewNode(id);
                }

                if (node.NodeType == ExpressionType.Constant)
                {
                    return NewNode(id);
                }

                if (conector == "&&")
                {
                    return Expression.AndAlso(node, NewNode(id));
                }
                else if (conector == "||")
                {
                    return Expression.OrElse(node, NewNode(id));
                }

                // A connector other than && or || leaves the tree unchanged, so the new id is not
                // added.
                return node;
            }
        }

        /// <summary>
        /// defines the <see cref="UpdateconnectorVisitor" /> class.
        /// </summary>
        private class UpdateconnectorVisitor : ExpressionVisitor
        {
            /// <summary>
            /// defines the _leftId.
            /// </summary>
            private int? _leftId;

            /// <summary>
            /// defines the _rightId.
            /// </summary>
            private int? _rightId;

            /// <summary>
            /// defines the _conector.
            /// </summary>
            private string _conector;

            /// <summary>
            /// defines the _ids.
            /// </summary>
            private List<int> _ids;

            /// <summary>
            /// initialice a new instance of the <see cref="UpdateconnectorVisitor"/> class.
            /// </summary>
            public UpdateconnectorVisitor(int? leftId, int? rightId, string conector)
            {
                _leftId = leftId;
                _rightId = rightId;
                _conector = conector;
            }

            /// <summary>
            /// Visits binary.
            /// </summary>
            protected override Expression VisitBinary(BinaryExpression node)
            {
                // _ids carries the ids found under the subtree just visited. Each leaf sets it to
                // its own id; each binary saves the left list, then the right list, and stores
                // their union for its own parent. This relies on every leaf setting _ids, which
                // holds when all leaves are Convert.ToBoolean calls.
                var left = this.Visit(node.Left);
                var leftList = _ids;
                var right = this.Visit(node.Right);
                var rightList = _ids;
                _ids = new List<int>();
                _ids.AddRange(leftList);
                _ids.AddRange(rightList);

                // The operator changes only at a binary whose left side holds leftId and whose
                // right side holds rightId; with each id appearing once, only the node that splits
                // the two ids matches. For example, leftId 2, rightId 3 and && turn (C1 && (C2 ||
                // C3)) into (C1 && (C2 && C3)). With leftId 1 and rightId 3, the outer && matches
                // instead.
                if (leftList.Contains(_leftId.Value) && rightList.Contains(_rightId.Value))
                {

                    // Only AndAlso and OrElse are swapped. A connector that already matches the
                    // node, or any other connector, keeps the node type.
                    if (node.NodeType == ExpressionType.AndAlso && _conector == "||")
                    {
                        return Expression.MakeBinary(ExpressionType.OrElse, left, right, node.IsLiftedToNull, node.Method);
                    }
                    else if (node.NodeType == ExpressionType.OrElse && _conector == "&&")
                    {
                        return Expression.MakeBinary(ExpressionType.AndAlso, left, right, node.IsLiftedToNull, node.Method);
                    }
                    return Expression.MakeBinary(node.NodeType, left, right, node.IsLiftedToNull, node.Method);
                }

                return Expression.MakeBinary(node.NodeType, left, right, node.IsLiftedToNull, node.Method);
            }

            /// <summary>
            /// Visits method call.
            /// </summary>
            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                // Leaves are not rewritten here; they only reset _ids to their own id for the
                // enclosing binary to collect.
                if (node.Method.Name == "ToBoolean")
                {
                    var conditionId = (int)((ConstantExpression)node.Arguments[0]).Value;
                    _ids = new List<int>();
                    _ids.Add(conditionId);
                }

                return node;
            }
        }

        /// <summary>
        /// Validate the condition.
        /// </summary>
        /// <param name="text">text</param>
        public static string Validate(string text)
        {
            // Round-trips the text through Parse and ToString. It returns the text in normalised
            // form, with parentheses added and constants stripped, or throws ConditionException
            // when the text does not parse.
            return ToString(Parse(text));
        }

        /// <summary>
        /// Delete node.
        /// </summary>
        /// <param name="nodeId">node Id</param>
        /// <param name="text">text</param>
        public static string DeleteNode(int nodeId, string text)
        {
            // Parse errors surface as ConditionException. Exceptions thrown by the visitor itself
            // are not wrapped, because they happen outside Parse.
            Expression exp = Parse(text);
            exp = new DeleteConditionVisitor(nodeId).Visit(exp);

            return ToString(exp);
        }

        /// <summary>
        /// Add node.
        /// </summary>
        /// <param name="nodeId">node Id</param>
        /// <param name="parentId">parent Id</param>
        /// <param name="conector">Connector</param>
        /// <param name="text">text</param>
        public static string AddNode(int nodeId, int? parentId, string conector, string text)
        {
            // Blank text with no parent yields just the new leaf, e.g. "C5". Blank text with a
            // parent yields an empty string, because there is no parent leaf to attach to.
            Expression exp = Parse(text);
            exp = new AddConditionVisitor(nodeId, parentId, conector).Visit(exp);

            return ToString(exp);
        }

        /// <summary>
        /// Update connector.
        /// </summary>
        /// <param name="leftId">left node Id</param>
        /// <param name="rightId">right node Id</param>
        /// <param name="conector">Connector</param>
        /// <param name="text">text</param>
        public static string UpdateConnector(int leftId, int rightId, string conector, string text)
        {
            // When no binary splits the two ids, the text comes back only normalised, with no
            // connector changed.
            Expression exp = Parse(text);
            exp = new UpdateconnectorVisitor(leftId, rightId, conector).Visit(exp);

            return ToString(exp);
        }

        /// <summary>
        /// Convert condition to list.
        /// </summary>
        /// <param name="inputList">condition list</param>
        /// <param name="text">text</param>
        public static List<SearchCondition> ConvertList(List<SearchCondition> inputList, string text)
        {
            List<SearchCondition> outputList = new List<SearchCondition>();
            Expression exp = Parse(text);

            // Blank text returns the input list itself, not a copy, with its levels untouched.
            if (exp == null)
            {
                outputList = inputList;
            }
            else
            {
                // Otherwise the output holds only conditions whose ids appear in the text, in
                // left-to-right order, interleaved with operator rows.
                ConvertListRecusrive(exp, inputList, outputList, 0);
            }

            return outputList;
        }

        /// <summary>
        /// Recursive list convert.
        /// </summary>
        /// <param name="node">root node</param>
        /// <param name="inputList">condition list</param>
        /// <param name="outputList">condition list</param>
        /// <param name="level">level node</param>
        private static void ConvertListRecusrive(Expression node, List<SearchCondition> inputList, List<SearchCondition> outputList, int level)
        {
            // In-order walk: left subtree, then the operator row, then right subtree, so rows come
            // out in reading order with depth stored in Level. For (C1 && C2) || C3 with
            // conditions 1, 2 and 3, the output is C1 (level 2), And (level 1, left 1, right 2),
            // C2 (level 2), Or (level 0, left 2, right 3), C3 (level 1).
            if (node.NodeType == ExpressionType.OrElse)
            {
                ConvertListRecusrive(((BinaryExpression)node).Left, inputList, outputList, level + 1);
                // The left id is whatever row was added last after the left walk, normally the
                // rightmost leaf of the left subtree. In the example above, Or gets left 2, not
                // the And row.
                int leftId = GetLastId(outputList);

                var operatorNode = new SearchCondition()
                {
                    TableId = SearchConditionTable.Or,
                    Level = level
                };

                // The operator row is added before the right walk so it sits between its operands.
                // Its ids are filled in afterwards, because the right side's last row is known
                // only then.
                outputList.Add(operatorNode);
                ConvertListRecusrive(((BinaryExpression)node).Right, inputList, outputList, level + 1);
                int rightId = GetLastId(outputList);

                operatorNode.LeftConditionId = leftId;
                operatorNode.RightConditionId = rightId;
            }
            else if (node.NodeType == ExpressionType.AndAlso)
            {
                ConvertListRecusrive(((BinaryExpression)node).Left, inputList, outputList, level + 1);
                int leftId = GetLastId(outputList);

                var operatorNode = new SearchCondition()
                {
                    TableId = SearchConditionTable.And,
                    Level = level
                };
                outputList.Add(operatorNode);
                ConvertListRecusrive(((BinaryExpression)node).Right, inputList, outputList, level + 1);
                int rightId = GetLastId(outputList);
                operatorNode.LeftConditionId = leftId;
                operatorNode.RightConditionId = rightId;
            }
            else if (node.NodeType == ExpressionType.Call && ((MethodCallExpression)node).Method.Name == "ToBoolean")
            {
                // The same SearchCondition objects from inputList go into the output, so setting
                // Level here also changes the caller's items. A leaf whose id is not in inputList
                // is skipped. A neighbouring operator then takes whatever row was added last as
                // its id.
                int conditionId = (int)((ConstantExpression)((MethodCallExpression)node).Arguments[0]).Value;
                var condition = inputList.Find(x => x.Id == conditionId);

                if (condition != null)
                {
                    condition.Level = level;
                    outputList.Add(condition);
                }

            }
        }

        /// <summary>
        /// Gets last Id.
        /// </summary>
        /// <param name="list">condition list</param>
        private static int GetLastId(List<SearchCondition> list)
        {
            // 0 stands for no id when the list is empty or its last entry is null.
            int id = 0;
            if (list.Count > 0)
            {
                var condition = list[list.Count - 1];
                if (condition != null)
                {
                    id = condition.Id;
                }
            }

            return id;
        }

        /// <summary>
        /// Parse the expression to Expression.
        /// </summary>
        /// <param name="text">text</param>
        private static Expression Parse(string text)
        {
            try
            {
                // Null, empty or whitespace text means no condition and returns null, which every
                // caller treats as an empty tree.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    // The text is parsed as a lambda with no parameters and a bool result type.
                    // Only its body is kept, and it is cleaned of constant operands before use.
                    Expression exp = DynamicExpressionParser.ParseLambda(ParsingConfig.Default, false, new ParameterExpression[0], typeof(bool), ParseString(text)).Body;
                    return new CleanConditionVisitor().Visit(exp);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any failure in parsing or cleaning is rethrown as ConditionException, with an
                // empty message and the original exception as the inner exception.
                throw new ConditionException("", ex);
            }
        }

        /// <summary>
        /// ToString expression conditions.
        /// </summary>
        /// <param name="exp">expression</param>
        private static string ToString(Expression exp)
        {
            string text = "";

            if (exp != null)
            {
                text = exp.ToString();

                // Expression.ToString prints each leaf as ToBoolean(n) and wraps each binary in
                // parentheses. Each ToBoolean(n) is rewritten to Cn, so (ToBoolean(1) AndAlso
                // ToBoolean(2)) ends up as (C1 && C2).
                foreach (Match match in Regex.Matches(text, @"ToBoolean\(\d+\)"))
                {
                    text = text.Replace(match.Value, match.Value.Replace("ToBoolean(", "C").Replace(")", ""));
                }

                text = text.Replace("AndAlso", "&&").Replace("OrElse", "||");
            }

            return text;
        }

        /// <summary>
        /// Parse the text to string expression.
        /// </summary>
        /// <param name="text">text</param>
        private static string ParseString(string text)
        {
            // Turns every C followed by digits into Convert.ToBoolean(digits), e.g. C12 || C3
            // becomes Convert.ToBoolean(12) || Convert.ToBoolean(3). The pattern has no word
            // boundary, so a C before digits anywhere in the text is rewritten.
            return Regex.Replace(text, @"C(\d+)", "Convert.ToBoolean($1)");
        }
    }
}
