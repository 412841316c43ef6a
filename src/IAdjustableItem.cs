/*
 * Open share trade view model that raises property changes and reports whether it has been
 * adjusted.
 */
using System.ComponentModel;

public interface IAdjustableItem : IOpenShareTradeViewModel, INotifyPropertyChanged {
    bool HasBeenAdjusted { get; }
}
