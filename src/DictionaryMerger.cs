/*
 * Folds an array of dictionaries into one new PropertyDependencyTree by handing each key and its
 * collection to AddValues, in array order; an empty array yields an empty tree.
 */
using System.Collections.Generic;

internal sealed class DictionaryMerger
{
    public static PropertyDependencyTree<TKey, TValue> Merge<TKey, TValue>(IReadOnlyDictionary<TKey, IReadOnlyCollection<TValue>>[] dictionaries)
    {
        PropertyDependencyTree<TKey, TValue> result = new PropertyDependencyTree<TKey, TValue>();
        foreach (IReadOnlyDictionary<TKey, IReadOnlyCollection<TValue>> dictionary in dictionaries)
        {
            foreach (KeyValuePair<TKey, IReadOnlyCollection<TValue>> pair in dictionary)
            {
                // How a key found in several dictionaries is combined is left to AddValues; the
                // merge keeps no state of its own.
                result.AddValues(pair.Key, pair.Value);
            }
        }
        return result;
    }
}
