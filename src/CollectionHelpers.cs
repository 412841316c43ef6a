/*
 * Small helpers for arrays, lists and string builders. Each collection helper throws
 * ArgumentNullException for a null collection rather than treating null as empty.
 */
using System.Collections.Generic;

internal static class CollectionHelpers
{
	internal static T FirstOrDefaultArray<T>(T[] collection)
	{
		if( collection == null )
			throw new System.ArgumentNullException();

		// An empty array gives default(T), which is null for reference types and 0 for int, so the
		// result can't tell an empty array from a stored default.
		return collection.Length == 0 ? default(T) : collection[0];
	}

	internal static bool HasItems<T>( List<T> collection)
	{
		if( collection == null )
			throw new System.ArgumentNullException();

		return collection.Count > 0;
	}

	internal static bool HasElements<T>(T[] collection)
	{
		if (collection == null)
			throw new System.ArgumentNullException();

		return collection.Length > 0;
	}

	internal static T FirstOrDefaultList<T>(List<T> collection)
	{
		if( collection == null )
			throw new System.ArgumentNullException();

		return collection.Count > 0 ? collection[0] : default(T);
	}

	internal static System.Text.StringBuilder AppendSubstring(System.Text.StringBuilder stringBuilder, string collection, int start)
	{
		// Appends from start to the end of the string, so "abcdef" with start 2 appends "cdef". A
		// start equal to Length appends nothing.
		return stringBuilder.Append( collection, start, collection.Length - start);
	}
}
