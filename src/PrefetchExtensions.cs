/*
 * Turns property selector lambdas into property names and asks the unit of work to prefetch those
 * properties for the given objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Xpo;

public static class PrefetchExtensions {
    public static void PrefetchCollection<T>(this UnitOfWork a,
        IEnumerable<T> b, params Expression<Func<T, object>>[] o)
        where T : class {
        var c = o.Select(d => ReflectionExtensions.GetPropertyName(d)).ToArray();
        a.PreFetch(b, c);
    }
}
