/*
 * Read-only collection over its own ResultList, built from the given sequence or left empty;
 * count, membership, copying and enumeration all forward to that inner list.
 */
using System.Collections.Generic;

public sealed class ListSnapshot<T> : AbstractReadOnlyCollection<T>
{
    private readonly IList<T> _list;

    public ListSnapshot(IEnumerable<T> list)
    {
        _list = new ResultList<T>(list);
    }

    public ListSnapshot()
    {
        _list = new ResultList<T>();
    }

    public override int Count
    {
        get
        {
            return _list.Count;
        }
    }

    public override bool Contains(T item)
    {
        return _list.Contains(item);
    }

    public override void CopyTo(T[] array, int arrayIndex)
    {
        _list.CopyTo(array, arrayIndex);
    }

    public override IEnumerator<T> GetEnumerator()
    {
        return _list.GetEnumerator();
    }
}
