/*
 * Holds a replaceable list of option nodes that starts empty. GetItems returns the held list
 * object itself, so edits made by callers change that list.
 */
using System.Collections.Generic;

internal sealed class ItemListHolder : ICcjCollectionHolder
{
    private IList<OptionListNode> _items;

    public ItemListHolder()
    {
        this.SetItems(new List<OptionListNode>());
    }

    public IList<OptionListNode> GetItems()
    {
        var _items = this._items;

        return _items;
    }

    public void SetItems(IList<OptionListNode> items)
    {
        this._items = items;
    }
}
