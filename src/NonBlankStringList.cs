using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Represents a list of non-blank strings that can be joined into one string.
/// </summary>
public sealed class NonBlankStringList
{
	/// <summary>
	/// A shared empty instance. Empty() returns a new instance on each call, so TryAdd on it does not
	/// change what other Empty() callers see.
	/// </summary>
	private static readonly NonBlankStringList _empty = new NonBlankStringList(Array.Empty<string>());
	private readonly ResultList<string> _list;
	private string _commaDelimitedString;

	/// <summary>
	/// Null, empty and whitespace-only entries are dropped; the remaining order is kept.
	/// </summary>
	public NonBlankStringList(params string[] source) => _list = source.Where(s => !string.IsNullOrWhiteSpace(s)).ToBufferedList();

	/// <summary>
	/// Items of the given list are copied without filtering again, as they were already filtered.
	/// </summary>
	public NonBlankStringList(NonBlankStringList list, params string[] strings) => _list = list.GetItems().Concat(strings.Where(s => !string.IsNullOrWhiteSpace(s))).ToBufferedList();

	public static NonBlankStringList Empty() => new NonBlankStringList(Array.Empty<string>());

	public IReadOnlyList<string> GetItems() => _list;

	public string JoinItems()
    {
		// The joined text is cached and TryAdd clears the cache whenever it adds an item.
		if (_commaDelimitedString == null)
			_commaDelimitedString = string.Join(",", _list);

		return _commaDelimitedString;
    }

	public bool TryAdd(string value)
    {
		if (!string.IsNullOrWhiteSpace(value))
		{
			_list.Add(value);
			_commaDelimitedString = null;
			return true;
		}

		return false;
	}

	public override string ToString() => JoinItems();
}
