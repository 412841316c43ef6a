using System.ComponentModel;

/// <summary>
/// Forwards PropertyChanged from each attached source to the listeners registered with this
/// manager, through DeliverEvent.
/// </summary>
public sealed class ObjectSource : WeakEventManagerBase<ObjectSource, INotifyPropertyChanged>
{
    protected override void OnSourceAttached(INotifyPropertyChanged source)
    {
        source.PropertyChanged += DeliverEvent;
    }

    protected override void OnSourceDetached(INotifyPropertyChanged source)
    {
        source.PropertyChanged -= DeliverEvent;
    }
}
