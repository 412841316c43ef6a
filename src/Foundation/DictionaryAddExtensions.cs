using System.Collections.Generic;

/// <summary>
/// Extension helpers for dictionaries.
/// </summary>
public static class DictionaryAddExtensions
{
    /// <summary>
    /// Returns the value stored under the key; when the key is missing, a new value is created,
    /// stored under the key and returned.
    /// </summary>
    public static TValue GetFromDictionaryOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        where TValue : new()
    {
        if (!dictionary.TryGetValue(key, out TValue value))
        {
            value = new TValue();
            dictionary.Add(key, value);
        }
        return value;
    }
}
