// Stands in for DevExpress.Xpo.XPQuery<T> and the Session.Query<T>() extension: a LINQ source over the objects of
// a class. Each execution reads the class's objects through the session (identity map included) and runs the
// query as LINQ to objects, with member paths made null-safe as they are in a database query.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public class XPQuery<T> : IOrderedQueryable<T>
    {
        private readonly EnumerableQuery<T> source;

        public XPQuery(Session session)
            : this(session, false)
        {
        }

        /// <param name="inTransaction">True to see the session's unsaved new, changed and deleted objects as well.</param>
        public XPQuery(Session session, bool inTransaction)
        {
            Session = session ?? throw new ArgumentNullException(nameof(session));
            InTransaction = inTransaction;
            source = new EnumerableQuery<T>(new SessionObjects(this));
            Provider = new XPQueryProvider();
        }

        public XPQuery(XPDictionary dictionary)
            : this(new Session(dictionary))
        {
        }

        public Session Session { get; }

        public bool InTransaction { get; }

        public Type ElementType => typeof(T);

        /// <summary>The root of every query built on this source: the session's objects as an enumerable query.</summary>
        public Expression Expression => Expression.Constant(source);

        public IQueryProvider Provider { get; }

        public IEnumerator<T> GetEnumerator() => Provider.Execute<IEnumerable<T>>(Expression).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>A criteria that evaluates the compiled lambda on each object (a null path counts as a mismatch).</summary>
        public CriteriaOperator TransformExpression(Expression<Func<T, bool>> expression)
        {
            var compiled = expression.Compile();
            return new DelegateCriteriaOperator(o =>
            {
                try
                {
                    return o is T item && compiled(item);
                }
                catch (NullReferenceException)
                {
                    return false;
                }
            }, expression);
        }

        /// <summary>The objects of T, read anew on each enumeration.</summary>
        private sealed class SessionObjects : IEnumerable<T>
        {
            private readonly XPQuery<T> query;

            public SessionObjects(XPQuery<T> query)
            {
                this.query = query;
            }

            public IEnumerator<T> GetEnumerator()
            {
                var session = query.Session;
                var classInfo = session.GetClassInfo(typeof(T));
                return session.GetObjectsCore(classInfo, query.InTransaction, false).Cast<T>().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    /// <summary>Builds queries over session objects and runs them as LINQ to objects with null-safe member paths.</summary>
    internal sealed class XPQueryProvider : IQueryProvider
    {
        // LINQ to objects runs any query whose sources are enumerable queries; this instance lends its provider.
        private static readonly IQueryProvider LinqToObjects = new EnumerableQuery<object>(Array.Empty<object>());

        public IQueryable CreateQuery(Expression expression)
        {
            var elementType = XPMemberInfo.GetElementType(expression.Type) ?? expression.Type;
            return (IQueryable)Activator.CreateInstance(typeof(XPQueryable<>).MakeGenericType(elementType), this, expression);
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new XPQueryable<TElement>(this, expression);

        public object Execute(Expression expression) => LinqToObjects.Execute(new NullSafeRewriter().Visit(expression));

        public TResult Execute<TResult>(Expression expression) => LinqToObjects.Execute<TResult>(new NullSafeRewriter().Visit(expression));
    }

    internal sealed class XPQueryable<T> : IOrderedQueryable<T>
    {
        public XPQueryable(XPQueryProvider provider, Expression expression)
        {
            Provider = provider;
            Expression = expression;
        }

        public Type ElementType => typeof(T);

        public Expression Expression { get; }

        public IQueryProvider Provider { get; }

        public IEnumerator<T> GetEnumerator() => Provider.Execute<IEnumerable<T>>(Expression).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Makes member reads null-safe, as a database would: reading a member of a null reference (or the Value of
    /// an empty nullable) gives the member type's default instead of throwing.
    /// </summary>
    internal sealed class NullSafeRewriter : ExpressionVisitor
    {
        protected override Expression VisitMember(MemberExpression node)
        {
            var target = Visit(node.Expression);
            var rebuilt = node.Update(target);
            if (target == null || target is ConstantExpression || target is ParameterExpression)
            {
                return rebuilt;
            }
            if (!target.Type.IsValueType)
            {
                return Expression.Condition(Expression.Equal(target, Expression.Constant(null, target.Type)),
                    Expression.Default(node.Type), rebuilt);
            }
            if (Nullable.GetUnderlyingType(target.Type) != null && node.Member.Name == nameof(Nullable<int>.Value))
            {
                return Expression.Condition(Expression.Property(target, nameof(Nullable<int>.HasValue)), rebuilt, Expression.Default(node.Type));
            }
            return rebuilt;
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            var rebuilt = (MethodCallExpression)base.VisitMethodCall(node);
            var target = rebuilt.Object;
            if (target == null || target.Type.IsValueType || target is ConstantExpression || target is ParameterExpression
                || rebuilt.Type == typeof(void))
            {
                return rebuilt;
            }
            return Expression.Condition(Expression.Equal(target, Expression.Constant(null, target.Type)), Expression.Default(rebuilt.Type), rebuilt);
        }
    }

    public static class SessionExtensions
    {
        public static XPQuery<T> Query<T>(this Session session) => new XPQuery<T>(session);

        public static XPQuery<T> QueryInTransaction<T>(this Session session) => new XPQuery<T>(session, true);
    }
}
