/*
 * Groups three hash sets of PropertyLink, EnumerableCache and IMessageSubscriber items, all
 * created empty by the constructor. The first two can be replaced through setters; the subscriber
 * set is readonly and can only be changed in place through its getter.
 */
using System.Collections.Generic;

public sealed class ItemSetCollection
{
    private HashSet<PropertyLink> _EcItems;
    private HashSet<EnumerableCache> _AkvItems;
    private readonly HashSet<IMessageSubscriber> _MbItems;

    public ItemSetCollection()
    {
        SetEcItems(new HashSet<PropertyLink>());
        SetAkvItems(new HashSet<EnumerableCache>());
        _MbItems = new HashSet<IMessageSubscriber>();
    }

    public HashSet<PropertyLink> GetEcItems()
    {
        return _EcItems;
    }
    public void SetEcItems(HashSet<PropertyLink> val)
    {
        _EcItems = val;
    }

    public HashSet<EnumerableCache> GetAkvItems()
    {
        return _AkvItems;
    }
    public void SetAkvItems(HashSet<EnumerableCache> val)
    {
        _AkvItems = val;
    }

    public HashSet<IMessageSubscriber> GetMbItems()
    {
        return _MbItems;
    }
}
