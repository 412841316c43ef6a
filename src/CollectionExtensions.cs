#region Using Directives

using PortfolioManager.DatabaseModel;

using System.Collections.Generic;
using System.Linq;

#endregion

/// <summary>
/// Collection Extensions
/// </summary>
public static class CollectionExtensions
{
    #region Public Methods

    /// <summary>
    /// Enables enumerating a collection in reverse
    /// </summary>
    /// <typeparam name="T">Type of objects of the collection</typeparam>
    /// <param name="items">Collection whose objects will be enumerated in reverse</param>
    /// <returns>Enumerable collection of objects</returns>
    public static IEnumerable<T> InReverse<T>(this IList<T> items)
    {
        // Walks indices from Count-1 down to 0 lazily, so an empty list yields nothing and the
        // list is read only as the caller enumerates.
        for (var i = items.Count - 1; i >= 0; i--)
        {
            yield return items[i];
        }
    }

    /// <summary>
    /// Copies all the specified items into the source
    /// </summary>
    /// <typeparam name="T">Type of the elements</typeparam>
    /// <param name="source">Source collection</param>
    /// <param name="items">Collection of items to be copied</param>
    public static void AddRange<T>(this IList<T> source, IEnumerable<T> items)
    {
        foreach (T item in items)
            source.Add(item);
    }

    /// <summary>
    /// Synchronizes an item list with another (adds new items, removes missing ones)
    /// </summary>
    /// <typeparam name="T">Type of the elements</typeparam>
    /// <param name="target">Collection to be updated</param>
    /// <param name="source">List used for updating</param>
    public static void Synchronize<T>(this IList<T> target, IEnumerable<T> source)
        where T : ModelObjectBase
    {
        // ToDictionary throws on a duplicate Oid in either collection, so both must hold each Oid
        // at most once.
        var dict = source.ToDictionary(arg => arg.Oid);
        var dict2 = target.ToDictionary(arg => arg.Oid);

        // Iterates the snapshot dictionary rather than target itself, so removing from target
        // inside the loop does not break enumeration.
        foreach (var existing in dict2)
        {
            if (!dict.ContainsKey(existing.Key))
            {
                target.Remove(existing.Value);
            }
        }

        // Items are added in source order, after all removals; items present in both are left as
        // the target's own instance.
        foreach (var item in dict)
        {
            if (!dict2.ContainsKey(item.Key))
            {
                target.Add(item.Value);
            }
        }
    }

    #endregion
}
