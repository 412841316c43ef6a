/*
 * Shows, adds, deletes and edits the end-of-day, realtime and tick quotes of one ticker in a
 * window. The constructor finds the ticker in the session, takes three time-series stores from the
 * shared quote cache, and copies each store into a collection sorted by date for the grids. The
 * add and delete handlers change a store and its collection together. Edits to the selected grid
 * row go back to its store through a PropertyChanged subscription. Each change sets a flag, and a
 * ReloadTicker message is published on close only when that flag is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;
using PortfolioManager.DatabaseModel;

namespace Views
{
    [ViewName("EditTickerData")]
    public sealed partial class TickerDataWindow : ManagerWindowBase
    {
        /// <summary>
        /// Set by every add, delete and edit handler and never cleared; EditTickerData_OnClosed
        /// reads it to decide whether other views are told to reload.
        /// </summary>
        private bool hasChanges;

        /// <summary>
        /// Handlers write into these stores as changes happen; this window has no separate save
        /// step.
        /// </summary>
        private readonly TimeSeriesStore<IEndOfDayQuote> endOfDayStore;
        private readonly TimeSeriesStore<IRealtimeQuote> realtimeStore;
        private readonly TimeSeriesStore<IQuoteSnapshot> tickStore;

        public TickerBaseObject TickerBaseObject { get; }

        /// <summary>
        /// Filled once in the constructor; from then on the handlers keep them in step with the
        /// stores by hand.
        /// </summary>
        public SortedObservableCollection<EndOfDayQuote> EndOfDayQuotes { get; }
        public SortedObservableCollection<RealtimeQuote> RealtimeQuotes { get; }
        public SortedObservableCollection<TickQuote> TickQuotes { get; }

        private EndOfDayQuote selectedEndOfDayQuote;

        public EndOfDayQuote SelectedEndOfDayQuote
        {
            get => selectedEndOfDayQuote;
            // Arguments are evaluated before SetProperty runs, so the last one wraps the selection
            // being replaced, not the new value.
            set => SetProperty(ref this.selectedEndOfDayQuote, value, () => this.Get(() => SelectedEndOfDayQuote), new SelectedQuote<EndOfDayQuote>(SelectedEndOfDayQuote));
        }

        private RealtimeQuote selectedRealtimeQuote;

        public RealtimeQuote SelectedRealtimeQuote
        {
            get => selectedRealtimeQuote;
            set => SetProperty(ref this.selectedRealtimeQuote, value, () => this.Get(() => SelectedRealtimeQuote), new SelectedRealtimeQuoteBox<RealtimeQuote>(SelectedRealtimeQuote));
        }

        private TickQuote selectedTickQuote;

        public TickQuote SelectedTickQuote
        {
            get => selectedTickQuote;
            set => SetProperty(ref this.selectedTickQuote, value, () => this.Get(() => SelectedTickQuote), new TickQuoteWrapper<TickQuote>(SelectedTickQuote));
        }

        public TickerDataWindow(UserSession session, TickerKey key)
            : base(session, false)
        {
            // If the key cannot be resolved, construction stops here and no stores are fetched.
            if (!Session.TryGetObject(key, out TickerBaseObject tickerBaseObject))
                throw new BusinessException("Failed to unpack TickerID to TickerBaseObject");
            TickerBaseObject = tickerBaseObject;

            var eodTableName = key.ToTableName();
            endOfDayStore = PortfolioManagerState.GetQuoteCache().GetEndOfDayQuotes(key);

            var rtTableName = key.ToRtTableName();
            realtimeStore = PortfolioManagerState.GetQuoteCache().GetRealtimeQuotes(key);

            var tickTableName = key.ToTickTableName();
            tickStore = PortfolioManagerState.GetQuoteCache().GetTickQuotes(key);

            // Each collection is ordered by DateTime, so quotes at 10:00 and 09:00 are shown with
            // 09:00 first; quotes with equal times compare as equal.
            EndOfDayQuotes = new SortedObservableCollection<EndOfDayQuote>((a, b) => a.DateTime.CompareTo(b.DateTime), endOfDayStore.GetAll<EndOfDayQuote>());
            RealtimeQuotes = new SortedObservableCollection<RealtimeQuote>((a, b) => a.DateTime.CompareTo(b.DateTime), realtimeStore.GetAll<RealtimeQuote>());
            TickQuotes = new SortedObservableCollection<TickQuote>((a, b) => a.DateTime.CompareTo(b.DateTime), tickStore.GetAll<TickQuote>());

            // The collections exist before InitializeComponent, so the grid bindings find them
            // already filled.
            InitializeComponent();
        }

        private void EditTickerData_OnClosed(object sender, EventArgs e)
        {
            if (!hasChanges)
                return;

            // The ticker key is sent as strings in the message.
            MessageManager.GetInstance().Publish(Views.MessageType.ReloadTicker, TickerBaseObject.TickerKey.ToStrings());
        }

        private void Close_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SaveEoD_OnClick(object sender, RoutedEventArgs e)
        {
            // Nothing is added if the dialog cannot be shown or is closed without Save. The quote
            // goes to the store first and then to the visible collection.
            if (DialogLauncher.TryShowDialog(() => new EndOfDayQuoteDialog(), out EndOfDayQuoteDialog window, this) && window.SaveClicked)
            {
                endOfDayStore.Add(window.EndOfDayQuote);
                EndOfDayQuotes.Add(window.EndOfDayQuote);
                hasChanges = true;
            }
        }

        private void DeleteEoD_OnClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEndOfDayQuote != null)
            {
                // The store is keyed by DateTime. The result of TryRemove is ignored, so the row
                // leaves the grid even if the store held no entry for that time.
                endOfDayStore.TryRemove(SelectedEndOfDayQuote.DateTime);
                _ = EndOfDayQuotes.Remove(SelectedEndOfDayQuote);
                hasChanges = true;
            }
            else
                ValidationDialogs.ShowWarning2(this);
        }

        private void EoDGridControl_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Detach from the old row first; otherwise later edits to a row that is no longer
            // selected would still reach the store, and reselecting a row would attach the handler
            // twice.
            if (SelectedEndOfDayQuote != null)
                SelectedEndOfDayQuote.PropertyChanged -= SelectedEndOfDayQuote_PropertyChanged;

            // The as cast yields null when no row is selected, and then no handler is attached.
            SelectedEndOfDayQuote = endOfDayGrid.SelectedItem as EndOfDayQuote;

            if (SelectedEndOfDayQuote != null)
                SelectedEndOfDayQuote.PropertyChanged += SelectedEndOfDayQuote_PropertyChanged;
        }

        private void SaveRT_OnClick(object sender, RoutedEventArgs e)
        {
            // Same pattern as the end-of-day add, using the realtime store and collection.
            if (DialogLauncher.TryShowDialog(() => new RealtimeQuoteEditWindow(), out RealtimeQuoteEditWindow window, this) && window.SaveClicked)
            {
                realtimeStore.Add(window.RealtimeQuote);
                RealtimeQuotes.Add(window.RealtimeQuote);
                hasChanges = true;
            }
        }

        private void DeleteRT_OnClick(object sender, RoutedEventArgs e)
        {
            if (SelectedRealtimeQuote != null)
            {
                // Removal by DateTime, as in DeleteEoD_OnClick.
                realtimeStore.TryRemove(SelectedRealtimeQuote.DateTime);
                _ = RealtimeQuotes.Remove(SelectedRealtimeQuote);
                hasChanges = true;
            }
            else
                ValidationDialogs.ShowWarning2(this);
        }

        private void RTGridControl_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (SelectedRealtimeQuote != null)
                SelectedRealtimeQuote.PropertyChanged -= SelectedRealtimeQuote_PropertyChanged;

            // Same detach, reselect and attach order as the end-of-day grid.
            SelectedRealtimeQuote = realtimeGrid.SelectedItem as RealtimeQuote;

            if (SelectedRealtimeQuote != null)
                SelectedRealtimeQuote.PropertyChanged += SelectedRealtimeQuote_PropertyChanged;
        }

        private void SaveTick_OnClick(object sender, RoutedEventArgs e)
        {
            // Same pattern as the end-of-day add, using the tick store and collection.
            if (DialogLauncher.TryShowDialog(() => new TickQuoteDialog(), out TickQuoteDialog window, this) && window.SaveClicked)
            {
                tickStore.Add(window.TickQuote);
                TickQuotes.Add(window.TickQuote);
                hasChanges = true;
            }
        }

        private void DeleteTick_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedTickQuote != null)
            {
                // Removal by DateTime, as in DeleteEoD_OnClick.
                tickStore.TryRemove(SelectedTickQuote.DateTime);
                _ = TickQuotes.Remove(SelectedTickQuote);
                hasChanges = true;
            }
            else
                ValidationDialogs.ShowWarning2(this);
        }

        private void TickGridControl_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (SelectedTickQuote != null)
                SelectedTickQuote.PropertyChanged -= SelectedTickQuote_PropertyChanged;

            // Same detach, reselect and attach order as the end-of-day grid.
            SelectedTickQuote = tickGrid.SelectedItem as TickQuote;

            if (SelectedTickQuote != null)
                SelectedTickQuote.PropertyChanged += SelectedTickQuote_PropertyChanged;
        }

        private void SelectedTickQuote_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The handler is attached only to the current selection, so SelectedTickQuote is the
            // sender. Each property change passes the whole quote to Add again, so editing three
            // fields calls Add three times.
            tickStore.Add(SelectedTickQuote);
            hasChanges = true;
        }

        private void SelectedRealtimeQuote_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same write-back as for tick quotes; each property change of the selected row calls
            // Add once.
            realtimeStore.Add(SelectedRealtimeQuote);
            hasChanges = true;
        }

        private void SelectedEndOfDayQuote_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same write-back as for tick quotes; each property change of the selected row calls
            // Add once.
            endOfDayStore.Add(SelectedEndOfDayQuote);
            hasChanges = true;
        }
    }
}
