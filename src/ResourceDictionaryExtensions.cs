/*
 * Looks up a key in a resource dictionary and returns null when the dictionary does not contain
 * it.
 */
using System.Windows;

public static class ResourceDictionaryExtensions
{
    public static object GetResource(this ResourceDictionary dictionary, object key)
    {
        object value = dictionary.Contains(key) ? dictionary[key] : null;
        return value;
    }
}
