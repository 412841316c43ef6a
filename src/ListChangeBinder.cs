using System;
using System.ComponentModel;
using PortfolioManager.Collection.BindingList;

/// <summary>
/// Calls onChanged with the owner when an item is added and with null when one is deleted. Other
/// list changes are ignored.
/// </summary>
public sealed class ListChangeBinder<TItem, TOwner> where TOwner : class
{
    private readonly CustomBindingList<TItem> list;
    private readonly Action<TItem, TOwner> onChanged;
    private readonly TOwner owner;
    private readonly WeakEventListener<ListChangedArgs> listener;

    public ListChangeBinder(TOwner owner, CustomBindingList<TItem> list, Action<TItem, TOwner> onChanged)
    {
        this.owner = owner;
        this.list = list;
        this.onChanged = onChanged;
        // Subscribed through a weak event manager, so the list does not hold the listener. The
        // field keeps it alive as long as this binder lives.
        listener = new WeakEventListener<ListChangedArgs>((sender, args) =>
        {
            if (args.ListChangedType == ListChangedType.ItemAdded)
            {
                this.onChanged(this.list[args.NewIndex], this.owner);
            }
            else if (args.ListChangedType == ListChangedType.ItemDeleted)
            {
                this.onChanged((TItem)args.GetDeletedItem(), null);
            }
        });
        WeakEventManagerBase<ListSource, IDelegateSubscriber>.AddListener(list, listener);
    }
}
