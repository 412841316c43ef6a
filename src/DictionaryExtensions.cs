using System.Collections.Generic;

/// <summary>
/// Helpers for dictionaries.
/// </summary>
public sealed class DictionaryExtensions
{
    /// <summary>
    /// Copies all entries of the source into the target, overwriting existing keys.
    /// </summary>
    /// <param name="target">The target dictionary.</param>
    /// <param name="source">The source dictionary.</param>
    public static void CopyInto<TKey, TValue>(IDictionary<TKey, TValue> target, IDictionary<TKey, TValue> source)
    {
        // Keys already in the target that are missing from the source are kept; a duplicate key
        // takes the source value.
        foreach (KeyValuePair<TKey, TValue> entry in source)
        {
            target[entry.Key] = entry.Value;
        }
    }

    /// <summary>
    /// Merges all dictionaries into a new one; later entries win.
    /// </summary>
    /// <param name="dictionaries">The dictionaries.</param>
    /// <returns>Returns the merged dictionary.</returns>
    public static Dictionary<TKey, TValue> MergeAll<TKey, TValue>(Dictionary<TKey, TValue>[] dictionaries)
    {
        var result = new Dictionary<TKey, TValue>();
        // Dictionaries are applied in array order, so for a key present in several, the last one
        // wins; an empty array gives an empty result.
        foreach (Dictionary<TKey, TValue> dictionary in dictionaries)
        {
            foreach (KeyValuePair<TKey, TValue> entry in dictionary)
            {
                result[entry.Key] = entry.Value;
            }
        }
        return result;
    }
}
