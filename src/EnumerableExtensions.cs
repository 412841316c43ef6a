/*
 * Extension helpers for sequences: grouping by an ordered set of values, indexed iteration that
 * reports first and last positions, prepend and append, counting, joining to text, buffering into
 * lists, de-duplication and selecting the maximum. Each method stands alone apart from the shared
 * RunAndDispose and LoopPosition helpers. Prepend, Append, SelectWithOptions and DistinctBy are
 * lazy and only run when the result is enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class EnumerableExtensions
{
    /// <summary>
    /// Computed once, when the class is first used, and handed out unchanged by GetCachedValue.
    /// </summary>
    private static readonly string markerName =
        ReflectionExtensions.GetMemberName<object>(() => Reduce(Enumerable.Empty<object>()));

    public static string GetCachedValue()
    {
        return markerName;
    }

    public static T Reduce<T>(this IEnumerable<T> source)
    {
        throw new NotImplementedException(ResourceStrings.Lookup(-467656711));
    }

    /// <summary>
    /// Output is grouped in the order the options enumerate, with source order kept inside each
    /// group. Source is scanned once per option value. Items matching no option are dropped, and an
    /// option listed twice yields its items twice.
    /// </summary>
    public static IEnumerable<TSource> SelectWithOptions<TSource, TEnum>(this IEnumerable<TSource> source, Func<TSource, TEnum> selector, EnumOrder<TEnum> options)
        where TEnum : struct, IConvertible
    {
        foreach (var value in options)
        {
            foreach (var item in source.Where(x => selector(x).Equals(value)))
                yield return item;
        }
    }

    /// <summary>
    /// Reads one item ahead so the action can be told whether the current item is the last. Three
    /// items give positions (0, first), (1), and (2, last). A single item is both first and last.
    /// An empty source never calls the action.
    /// </summary>
    public static void ForEachIndexed<T>(this IEnumerable<T> source, IndexedAction<T> action)
    {
        var enumerator = source.GetEnumerator();
        var isFirst = true;
        var hasNext = enumerator.MoveNext();
        var index = 0;
        while (hasNext)
        {
            var current = enumerator.Current;
            // The next item must be fetched before the action runs, otherwise isLast could not be
            // known.
            hasNext = enumerator.MoveNext();
            action(current, new LoopPosition(index, isFirst, !hasNext));
            isFirst = false;
            index++;
        }
    }

    public static IEnumerable<T> Prepend<T>(this IEnumerable<T> source, T item)
    {
        return item.ToSingleEnumerable().Concat(source);
    }

    public static IEnumerable<T> Append<T>(this IEnumerable<T> source, T item)
    {
        return source.Concat(item.ToSingleEnumerable());
    }

    /// <summary>
    /// ICollection sources answer directly from Count without being enumerated. Other sources are
    /// walked to the end.
    /// </summary>
    public static int CountItems(this IEnumerable source)
    {
        var collection = source as ICollection;
        if (collection != null)
            return collection.Count;

        var count = 0;
        var enumerator = source.GetEnumerator();
        RunAndDispose(enumerator, () =>
        {
            while (enumerator.MoveNext())
                count++;
        });
        return count;
    }

    /// <summary>
    /// Disposal runs in finally, so it still happens if the action throws. Resources that are not
    /// IDisposable are simply left alone.
    /// </summary>
    private static void RunAndDispose(object resource, Action action)
    {
        try
        {
            action();
        }
        finally
        {
            (resource as IDisposable)?.Dispose();
        }
    }

    /// <summary>
    /// OfType drops null elements, so nulls never reach the ToString call in the generic overload.
    /// </summary>
    public static string JoinToString(this IEnumerable source)
    {
        return JoinToString<object>(source.OfType<object>());
    }

    /// <summary>
    /// Each element is turned into text with ToString, so elements must not be null. The joined
    /// text is then wrapped by a format string.
    /// </summary>
    public static string JoinToString<T>(this IEnumerable<T> source)
    {
        var joined = string.Join(ResourceStrings.Lookup(-467467997), source.Select(x => x.ToString()));
        return string.Format(ResourceStrings.Lookup(-467444600), joined);
    }

    public static ResultList<T> ToBufferedList<T>(this IEnumerable<T> source)
    {
        return new ResultList<T>(source);
    }

    public static ObservableRangeCollection<T> ToSnapshotList<T>(this IEnumerable<T> source)
    {
        return new ObservableRangeCollection<T>(source);
    }

    /// <summary>
    /// The first item seen for each key is kept and later ones are skipped.
    /// </summary>
    public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
        var seenKeys = new HashSet<TKey>();
        return source.Where(x => seenKeys.Add(keySelector(x)));
    }

    /// <summary>
    /// Stops at the first repeated key. An empty source gives false.
    /// </summary>
    public static bool HasDuplicateKeys<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
        var keys = new HashSet<TKey>();
        foreach (var item in source)
        {
            if (!keys.Add(keySelector(item)))
                return true;
        }
        return false;
    }

    public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector)
    {
        return MaxBy(source, selector, Comparer<TKey>.Default);
    }

    /// <summary>
    /// Throws on an empty source. Because the comparison uses a strict greater-than, ties keep the
    /// earliest item: keys 3, 5, 5 return the first item with key 5.
    /// </summary>
    public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector, IComparer<TKey> comparer)
    {
        using (var enumerator = source.GetEnumerator())
        {
            if (!enumerator.MoveNext())
                throw new InvalidOperationException(ResourceStrings.Lookup(-467656779));

            var max = enumerator.Current;
            var maxKey = selector(max);
            while (enumerator.MoveNext())
            {
                var candidate = enumerator.Current;
                var candidateKey = selector(candidate);
                if (comparer.Compare(candidateKey, maxKey) > 0)
                {
                    max = candidate;
                    maxKey = candidateKey;
                }
            }
            return max;
        }
    }

    public struct LoopPosition
    {
        private int index;
        private bool isFirst;
        private bool isLast;

        public LoopPosition(int index, bool isFirst, bool isLast)
        {
            this.index = index;
            this.isFirst = isFirst;
            this.isLast = isLast;
        }

        public int GetIndex()
        {
            return index;
        }

        public bool GetIsFirst()
        {
            return isFirst;
        }

        public bool GetIsLast()
        {
            return isLast;
        }
    }

    public delegate void IndexedAction<in T>(T item, LoopPosition position);
}
