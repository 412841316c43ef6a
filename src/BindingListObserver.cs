/*
 * Connects IBindingList sources to the weak event manager base: attaching subscribes DeliverEvent
 * to ListChanged, and detaching removes that same handler.
 */
using System.ComponentModel;

public sealed class BindingListObserver : WeakEventManagerBase<BindingListObserver, IBindingList>
{
    #region Protected Method(s)

    protected override void OnSourceAttached(IBindingList source)
    {
        source.ListChanged += DeliverEvent;
    }

    protected override void OnSourceDetached(IBindingList source)
    {
        source.ListChanged -= DeliverEvent;
    }

    #endregion Protected Method(s)
}
