// Stands in for DevExpress.Xpo.XPQuery<T> and the Session.Query<T>() extension: a LINQ source over the objects of
// a class. Each enumeration reads the class's objects through the session (identity map included) and runs the
// query as LINQ to objects.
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
        private readonly IQueryable<T> inner;

        public XPQuery(Session session)
            : this(session, false)
        {
        }

        /// <param name="inTransaction">True to see the session's unsaved new, changed and deleted objects as well.</param>
        public XPQuery(Session session, bool inTransaction)
        {
            Session = session ?? throw new ArgumentNullException(nameof(session));
            InTransaction = inTransaction;
            inner = new EnumerableQuery<T>(new SessionObjects(this));
        }

        public XPQuery(XPDictionary dictionary)
            : this(new Session(dictionary))
        {
        }

        public Session Session { get; }

        public bool InTransaction { get; }

        public Type ElementType => typeof(T);

        public Expression Expression => inner.Expression;

        public IQueryProvider Provider => inner.Provider;

        public IEnumerator<T> GetEnumerator() => inner.GetEnumerator();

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
                return session.GetObjectsCore(classInfo, query.InTransaction, false).Where(o => !query.InTransaction || !o.IsDeleted)
                    .Cast<T>().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    public static class SessionExtensions
    {
        public static XPQuery<T> Query<T>(this Session session) => new XPQuery<T>(session);

        public static XPQuery<T> QueryInTransaction<T>(this Session session) => new XPQuery<T>(session, true);
    }
}
