/*
 * Builds LINQ expression trees at runtime: it merges two boolean predicates into one, moves a
 * lambda onto another parameter type, and composes a left outer join over IQueryable from
 * GroupJoin, DefaultIfEmpty and SelectMany, while DistinctBy filters an in-memory sequence by key.
 * Each combinator uses ReplaceExpressionVisitor to swap a lambda's own parameter for a new one, so
 * the merged body refers to a single bound parameter. GroupJunction and Junction carry the
 * intermediate join rows; LeftOuterJoin2 finds their properties n, ms and m by name through
 * reflection, so renaming those properties breaks the join at runtime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Metodos que permiten construir expresiones dinamicas (And, Or, conversiones y joins) y Distinct dinamicos.
    /// </summary>
    public static class ExpressionExtension
    {
        /// <summary>
        /// Distincts the by.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <typeparam name="TKey">The type of the key.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="keySelector">The key selector.</param>
        /// <returns></returns>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // A new set is created on each enumeration, because the iterator body runs lazily and
            // only when the result is iterated.
            var seenKeys = new HashSet<TKey>();
            foreach (var element in source)
            {
                // Add returns false for a key already seen, so only the first element per key
                // survives; for items with keys 1, 2, 1 the result is the first two items.
                if (seenKeys.Add(keySelector(element)))
                    yield return element;
            }
        }

        /// <summary>
        /// Added a $ "AND" Expression.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expr1">The expr1.</param>
        /// <param name="expr2">The expr2.</param>
        /// <returns></returns>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            // The two lambdas have distinct parameter objects even when their names match, so both
            // bodies are rebound to this one parameter; otherwise the combined lambda would
            // reference an unbound parameter.
            var param = Expression.Parameter(typeof(T));

            Expression body1 = new ReplaceExpressionVisitor(expr1.Parameters[0], param).Visit(expr1.Body);
            Expression body2 = new ReplaceExpressionVisitor(expr2.Parameters[0], param).Visit(expr2.Body);

            // For x => x.A > 1 and y => y.B == 2 this yields p => p.A > 1 && p.B == 2, with
            // short-circuit evaluation.
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(body1, body2), param);
        }

        /// <summary>
        /// Added a $ "OR" Expression.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expr1">The expr1.</param>
        /// <param name="expr2">The expr2.</param>
        /// <returns></returns>
        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            var param = Expression.Parameter(typeof(T));

            Expression body1 = new ReplaceExpressionVisitor(expr1.Parameters[0], param).Visit(expr1.Body);
            Expression body2 = new ReplaceExpressionVisitor(expr2.Parameters[0], param).Visit(expr2.Body);

            // Same rebinding as And, joined with a short-circuit OR.
            return Expression.Lambda<Func<T, bool>>(Expression.OrElse(body1, body2), param);
        }

        /// <summary>
        /// Converts the specified expression.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression">The expression.</param>
        /// <param name="dummy">The dummy.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public static Expression<Func<TResult, TKey>> Convert<T, TKey, TResult>(this Expression<Func<T, TKey>> expression, TResult dummy, string propertyName)
        {
            // The dummy argument only lets the compiler infer TResult and is never read.
            var pold = expression.Parameters[0];
            var parameter = Expression.Parameter(typeof(TResult), pold.Name);

            // The body must be a direct property access; any other body throws
            // InvalidCastException here. Only the last member name is kept, so e => e.A.B
            // contributes just B.
            var property = (PropertyInfo)((MemberExpression)expression.Body).Member;
            // For e => e.Name and propertyName "Customer" the result is r => r.Customer.Name;
            // Expression.Property throws ArgumentException if either property name is not found on
            // its type.
            return Expression.Lambda<Func<TResult, TKey>>(Expression.Property(Expression.Property(parameter, propertyName), property.Name), parameter);
        }

        /// <summary>
        /// Casts the specified expression.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression">The expression.</param>
        /// <param name="dummy">The dummy.</param>
        /// <returns></returns>
        public static Expression<Func<TResult, TKey>> Cast<T, TKey, TResult>(this Expression<Func<T, TKey>> expression, TResult dummy)
        {
            var pold = expression.Parameters[0];
            var parameter = Expression.Parameter(typeof(TResult), pold.Name);

            // Rebinding member accesses to the new parameter requires TResult to be assignable to
            // the types declaring those members, otherwise the visitor throws ArgumentException.
            var expressionResult = Expression.Lambda(new ReplaceExpressionVisitor(pold, parameter).Visit(expression.Body), parameter);

            // The untyped Lambda infers its delegate type from the parameter and the body type, so
            // this cast holds while the body still returns TKey.
            return (Expression<Func<TResult, TKey>>)expressionResult;
        }

        /// <summary>
        /// Left outer join 2.
        /// </summary>
        /// <typeparam name="TOuter"></typeparam>
        /// <typeparam name="TInner"></typeparam>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="outer">The outer.</param>
        /// <param name="inner">The inner.</param>
        /// <param name="outerKeySelector">The outer key selector.</param>
        /// <param name="innerKeySelector">The inner key selector.</param>
        /// <param name="resultSelector">The result selector.</param>
        /// <returns></returns>
        public static IQueryable<TResult> LeftOuterJoin2<TOuter, TInner, TKey, TResult>(this IQueryable<TOuter> outer, IQueryable<TInner> inner, Expression<Func<TOuter, TKey>> outerKeySelector, Expression<Func<TInner, TKey>> innerKeySelector, Expression<Func<TOuter, TInner, TResult>> resultSelector)
        {
            // These names only label the tree; members are bound through the getter methods below,
            // not by parameter name.
            var outerParameter = Expression.Parameter(typeof(TOuter), "n");
            var innerParameter = Expression.Parameter(typeof(IEnumerable<TInner>), "ms");

            // Builds, by hand, the tree the compiler emits for join ... into ms from m in
            // ms.DefaultIfEmpty(): each outer row is paired with its matches wrapped in
            // DefaultIfEmpty. The member list pairs constructor argument i with property i, so n
            // maps to n and ms to ms.
            var groupJoin = outer.GroupJoin(
                inner,
                outerKeySelector,
                innerKeySelector,
                Expression.Lambda<Func<TOuter, IEnumerable<TInner>, GroupJunction<TOuter, IEnumerable<TInner>>>>(
                    Expression.New(
                        typeof(GroupJunction<TOuter, IEnumerable<TInner>>).GetConstructor(new Type[] { typeof(TOuter), typeof(IEnumerable<TInner>) }),
                        new Expression[]
                            {
                                outerParameter,
                                Expression.Call(
                                    (Expression) null,
                                    typeof (Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly).Single(
                                        m1 =>
                                        m1.Name == "DefaultIfEmpty" && m1.IsGenericMethodDefinition && m1.IsStatic &&
                                        m1.GetGenericArguments().Length == 1 && m1.GetParameters().Length == 1 &&
                                        m1.ReturnType == typeof (IEnumerable<>).MakeGenericType(m1.GetGenericArguments()[0]) &&
                                        m1.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(
                                            new Type[] {typeof (IEnumerable<>).MakeGenericType(m1.GetGenericArguments()[0])
                                        })).MakeGenericMethod(new Type[] {typeof (TInner)}),
                                    new Expression[] { innerParameter })
                            },
                        new MemberInfo[]
                            {
                                typeof (GroupJunction<TOuter, IEnumerable<TInner>>).GetMethod("get_n", new Type[] { }), typeof (GroupJunction<TOuter, IEnumerable<TInner>>).GetMethod("get_ms", new Type[] { })
                            }),
                    new ParameterExpression[] { outerParameter, innerParameter }));

            var groupParameter = Expression.Parameter(typeof(GroupJunction<TOuter, IEnumerable<TInner>>), "z");

            // Picks the Select overload taking Func<TSource, TResult>, excluding the indexed one;
            // Single throws if reflection finds none or several matches.
            var select = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly).Single(
                m1 =>
                m1.Name == "Select" && m1.IsGenericMethodDefinition && m1.IsStatic && m1.GetGenericArguments().Length == 2 && m1.GetParameters().Length == 2 &&
                m1.ReturnType == typeof(IEnumerable<>).MakeGenericType(m1.GetGenericArguments()[1]) &&
                m1.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m1.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m1.GetGenericArguments()[0], m1.GetGenericArguments()[1]) })).MakeGenericMethod(typeof(TInner), typeof(Junction<TOuter, TInner>));

            var itemParameter = Expression.Parameter(typeof(TInner), "m");

            // Arguments for z.ms.Select(m => new Junction(z.n, m)): the group's inner sequence and
            // a lambda pairing each inner item with the group's outer item.
            var arguments = new Expression[]
            {
                Expression.Property(groupParameter, typeof(GroupJunction<TOuter, IEnumerable<TInner>>).GetMethod("get_ms", new Type[] { })),
                Expression.Lambda<Func<TInner, Junction<TOuter, TInner>>>(Expression.New(typeof(Junction<TOuter, TInner>).GetConstructor(new Type[] { typeof(TOuter), typeof(TInner) }), new Expression[] { Expression.Property(groupParameter, typeof(GroupJunction<TOuter, IEnumerable<TInner>>).GetMethod("get_n", new Type[] { })), itemParameter }, new MemberInfo[] { typeof(Junction<TOuter, TInner>).GetMethod("get_n", new Type[] { }), typeof(Junction<TOuter, TInner>).GetMethod("get_m", new Type[] { }) }), new ParameterExpression[] { itemParameter })
            };

            // Flattens every group into join rows; an outer row with no match gives one row whose
            // m is default(TInner). Outer [A, B] with inner a1, a2 matching A yields (A, a1), (A,
            // a2), (B, default).
            var junctions = groupJoin.SelectMany(Expression.Lambda<Func<GroupJunction<TOuter, IEnumerable<TInner>>, IEnumerable<Junction<TOuter, TInner>>>>(Expression.Call(null, select, arguments), new ParameterExpression[] { groupParameter }));

            var junctionParameter = Expression.Parameter(typeof(Junction<TOuter, TInner>), "j");
            // The caller's selector parameters are replaced by j.n and j.m, so it runs over the
            // flattened row without knowing the Junction type.
            Expression resultBody = new ReplaceExpressionVisitor(resultSelector.Parameters[0], Expression.Property(junctionParameter, "n")).Visit(resultSelector.Body);
            resultBody = new ReplaceExpressionVisitor(resultSelector.Parameters[1], Expression.Property(junctionParameter, "m")).Visit(resultBody);

            // Projects every junction row through the rewritten selector to produce the final
            // IQueryable of results.
            return junctions.Select(Expression.Lambda<Func<Junction<TOuter, TInner>, TResult>>(resultBody, junctionParameter));
        }
    }

    /// <summary>
    /// Agrupa un elemento externo con sus elementos internos relacionados.
    /// </summary>
    public class GroupJunction<TOuter, TInners>
    {
        /// <summary>
        /// Argument order must match the constructor lookup by types (TOuter, TInners) in
        /// LeftOuterJoin2.
        /// </summary>
        public GroupJunction(TOuter n, TInners ms)
        {
            this.n = n;
            this.ms = ms;
        }

        /// <summary>
        /// Looked up through its getter get_n in LeftOuterJoin2; the private setter leaves it fixed
        /// after construction.
        /// </summary>
        public TOuter n { get; private set; }

        /// <summary>
        /// Holds the DefaultIfEmpty-wrapped inner matches, read through get_ms when the group is
        /// flattened.
        /// </summary>
        public TInners ms { get; private set; }
    }

    /// <summary>
    /// Une un elemento externo con un elemento interno.
    /// </summary>
    public class Junction<TOuter, TInner>
    {
        /// <summary>
        /// Constructor found by types (TOuter, TInner); its arguments map in order to n and m.
        /// </summary>
        public Junction(TOuter n, TInner m)
        {
            this.n = n;
            this.m = m;
        }

        public TOuter n { get; private set; }

        /// <summary>
        /// Read by name as "m" when the result selector is rewritten, so this name must stay as it
        /// is.
        /// </summary>
        public TInner m { get; private set; }
    }
}
