/*
 * Code-behind for the "Tickers" view. It binds to the session's ticker cache, tracks which grid
 * rows are selected, and routes each toolbar button to a dialog for adding, editing, refreshing,
 * deleting, reloading quotes or importing symbols. Selection is kept in two forms: a single
 * selected ticker that edit and refresh act on, and a list of selected rows that delete and reload
 * act on. After a dialog closes, most actions call Session.GetSession().Refresh(). Delete marks
 * the tickers before that refresh and clears the marks again if the refresh hits a
 * LockingException.
 */
namespace Views
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpo.DB.Exceptions;
    using PortfolioManager.Collection.BindingList;
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;

    /// <summary>
    /// Interaction logic for TickerManagerView.xaml
    /// </summary>
    [ViewName("Tickers")]
    public sealed partial class TickerManagerView : ManagerViewBase
    {
        #region Properties

        /// <summary>
        /// Selected grid rows, filled only by OnSelectionChanged. It is read-only, so the same list
        /// instance stays in place for the view's lifetime.
        /// </summary>
        private readonly IList<TickerBaseObject>
            selectedTickerBaseObjects;

        private TickerBaseObject
            selectedTickerBaseObject;

        public ReadOnlyCustomBindingList<TickerBaseObject>
            TickerBaseObjects
        {
            get
            {
                // Nothing is stored here: each read asks the session's ticker cache for its
                // current collection.
                return  Session.GetTickerCache().GetTickers().DatabaseModelObjectCollection;
            }
        }

        public IList<TickerBaseObject>
            SelectedTickerBaseObjects
        {
            get
            {
                return  selectedTickerBaseObjects;
            }
        }

        public TickerBaseObject
            SelectedTickerBaseObject
        {
            get
            {
                return  selectedTickerBaseObject;
            }
            set
            {
                // Writes the backing field by reference through the base class's SetProperty,
                // together with an expression naming this property, instead of assigning the field
                // directly.
                this.SetProperty(
                    ref selectedTickerBaseObject,
                    value,
                    () => this.Get(() => SelectedTickerBaseObject),
                    new { SelectedTickerBaseObject });
            }
        }

        #endregion

        public TickerManagerView(
            UserSession portfolioManagerState)
            : base(portfolioManagerState, true)
        {
            // The list is created before InitializeComponent, so it already exists if loading the
            // XAML raises selection events.
            selectedTickerBaseObjects = new ResultList<TickerBaseObject>();
            InitializeComponent();
        }

        private void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Delete and reload act on this list of the rows selected in the grid.
            foreach (TickerBaseObject ticker in e.RemovedItems) selectedTickerBaseObjects.Remove(ticker);
            // Removals run before additions. For example, moving the selection from row A to row B
            // removes A and then adds B, leaving only B in the list.
            foreach (TickerBaseObject ticker in e.AddedItems) selectedTickerBaseObjects.Add(ticker);
        }

        private void AddTickerButton_Click(object sender, RoutedEventArgs e)
        {
            // A new result set from the ticker cache goes to the type dialog with an empty string
            // as its third argument.
            IObjectSet<TickerBaseObject> tickerResults = Session.GetTickerCache().CreateTickerResults();
            DialogLauncher.ShowDialogSafely(
                () => new TickerTypeDialog(PortfolioManagerState, tickerResults, string.Empty),
                this);
            // The session is refreshed once the dialog closes, whatever the user did in it.
            Session.GetSession().Refresh();
        }

        private void EditTickerButton_Click(object sender, RoutedEventArgs e)
        {
            // When ValidateObject rejects the current selection, the handler stops here and no
            // edit window opens.
            if (!ValidationDialogs.ValidateObject(this, SelectedTickerBaseObject))
                return;

            // Tickers already marked for deletion are skipped without any message.
            if (SelectedTickerBaseObject.MarkedForDeletionRecord.HasValue)
                return;

            // The ticker's runtime type picks the edit window. Each branch hands that window the
            // cache's selection for this ticker, refreshes the session and returns, so at most one
            // branch runs.
            StockTickerObject stock = SelectedTickerBaseObject as StockTickerObject;
            if (stock != null)
            {
                DialogLauncher.ShowDialogSafely(
                    () => new EditStockTickerWindow(PortfolioManagerState, Session.GetTickerCache().GetTickerSelection(stock)),
                    this);
                Session.GetSession().Refresh();
                return;
            }

            CurrencyPairTickerObject currencyPair = SelectedTickerBaseObject as CurrencyPairTickerObject;
            if (currencyPair != null)
            {
                DialogLauncher.ShowDialogSafely(
                    () => new EditCurrencyPairTickerWindow(PortfolioManagerState, Session.GetTickerCache().GetTickerSelection(currencyPair)),
                    this);
                Session.GetSession().Refresh();
                return;
            }

            FuturesTickerObject futures = SelectedTickerBaseObject as FuturesTickerObject;
            if (futures != null)
            {
                DialogLauncher.ShowDialogSafely(
                    () => new EditFuturesTickerWindow(PortfolioManagerState, Session.GetTickerCache().GetTickerSelection(futures)),
                    this);
                Session.GetSession().Refresh();
                return;
            }

            // Any type other than stock, currency pair or futures throws, with the actual type
            // name appended to the message.
            throw new Exception(string.Concat(global::ResourceStrings.Lookup(-467434190), SelectedTickerBaseObject.GetType()));
        }

        private void RefreshTickerButton_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidationDialogs.ValidateObject(this, SelectedTickerBaseObject))
                return;

            if (SelectedTickerBaseObject.MarkedForDeletionRecord.HasValue)
                return;

            // Opens a data window for the selected ticker's key. The view is passed to OnExit.
            new WindowLoader<TickerDataWindow>(
                () => new TickerDataWindow(PortfolioManagerState, SelectedTickerBaseObject.TickerKey)).OnExit(this);
        }

        private void DeleteTickerButton_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidationDialogs.ConfirmAction(this))
                return;

            TickerCache.CreateUserTickerCriteria<TickerBaseObject>(Session.UserObject, Session.GetTickerCache().GetTickers());
            // Every selected row is marked for deletion, and the refresh that follows applies the
            // marks.
            TickerCache.MarkTickersForDeletion(SelectedTickerBaseObjects, true);
            try
            {
                Session.GetSession().Refresh();
            }
            catch (LockingException)
            {
                // On a locking conflict a warning is shown and the marks are cleared again, so the
                // tickers are no longer marked for deletion.
                ValidationDialogs.ShowWarning(this);
                TickerCache.MarkTickersForDeletion(SelectedTickerBaseObjects, false);
            }
        }

        private void ReloadTickersButton_Click(object sender, RoutedEventArgs e)
        {
            ReloadTickersWindow window;
            // Every condition must hold: the dialog was shown, it was not cancelled, at least one
            // quote type was chosen and at least one row is selected. Short-circuiting keeps Count
            // from being read when the list is null.
            if (DialogLauncher.TryShowDialog(() => new ReloadTickersWindow(), out window, this)
                && !window.GetViewModel().CancelClicked
                && window.GetViewModel().SelectedTickerQuotesTypes != null
                && window.GetViewModel().SelectedTickerQuotesTypes.Count > 0
                && SelectedTickerBaseObjects.Any())
            {
                foreach (TickerBaseObject ticker in SelectedTickerBaseObjects)
                {
                    // Clears only the chosen quote types for each selected ticker in the shared
                    // quote cache.
                    TickerFilePaths.ClearQuotes(
                        PortfolioManagerState.GetQuoteCache(),
                        ticker.TickerKey,
                        window.GetViewModel().SelectedTickerQuotesTypes);
                }

                // One ReloadTickers message is published after all tickers are cleared, not one
                // per ticker.
                MessageManager.GetInstance().Publish(Views.MessageType.ReloadTickers);
            }
        }

        private void ImportSymbolsButton_Click(object sender, RoutedEventArgs e)
        {
            ImportTickersFromListWindow window;
            if (!DialogLauncher.TryShowDialog(
                    () => new ImportTickersFromListWindow(PortfolioManagerState, Session.GetSession()),
                    out window,
                    this))
                return;

            if (window.CancelClicked)
                return;

            // Currency pairs cannot be imported from a symbol list, so an error box is shown and
            // nothing is imported.
            if (window.Model.TickerType == TickerType.CurrencyPair)
            {
                DXMessageBox.Show(this, global::ResourceStrings.Lookup(-467650140), global::ResourceStrings.Lookup(-467650178), MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            try
            {
                // A FormatException from splitting or ensuring the symbols is caught below, and
                // its message is shown to the user.
                string[] tickerSymbols = ArgumentValidator.SplitSymbols(window.Model.TickerSymbols);
                Session.GetTickerCache().EnsureTickers(window.Model.SelectedMarketObject, window.Model.TickerType, tickerSymbols);
                Session.GetSession().Refresh();
            }
            catch (FormatException ex)
            {
                DXMessageBox.Show(this, ex.Message, global::ResourceStrings.Lookup(-467650291), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void ImportMetastockButton_Click(object sender, RoutedEventArgs e)
        {
            ImportMetastockWindow window;
            if (!DialogLauncher.TryShowDialog(
                    () => new ImportMetastockWindow(PortfolioManagerState, Session.GetSession()),
                    out window,
                    this))
                return;

            if (window.GetViewModel().CancelClicked)
                return;

            if (window.GetViewModel().Model.TickerType == TickerType.CurrencyPair)
            {
                DXMessageBox.Show(this, global::ResourceStrings.Lookup(-467650140), global::ResourceStrings.Lookup(-467650178), MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // The scan starts with just the chosen directory.
            IEnumerable<string> directoryPaths = SequenceExtensions.ToSingleEnumerable(window.GetViewModel().Model.MetastockDataDirectoryPath);
            if (window.GetViewModel().Model.IncludeSubdirectories)
            {
                DirectoryInfo directory = new DirectoryInfo(window.GetViewModel().Model.MetastockDataDirectoryPath);
                if (!directory.Exists)
                {
                    // A missing root directory shows an error, but the scan still goes on with the
                    // single root path, which the validity check below then filters.
                    DXMessageBox.Show(this, global::ResourceStrings.Lookup(-467505669) + window.GetViewModel().Model.MetastockDataDirectoryPath, global::ResourceStrings.Lookup(-467650269), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    // GetDirectories returns only the immediate children. These come first and the
                    // root comes last, so a root R with subdirectories A and B is scanned as A, B,
                    // R.
                    directoryPaths = directory.GetDirectories().Select(subdirectory => subdirectory.FullName).Concat(directoryPaths);
                }
            }

            try
            {
                foreach (string directoryPath in directoryPaths)
                {
                    // Directories that are not valid data directories are passed over without a
                    // message.
                    if (SecurityCatalog.IsValidDataDirectory(directoryPath))
                    {
                        SecurityCatalog catalog = new SecurityCatalog(directoryPath);
                        string[] tickerSymbols = catalog.GetTickerSymbols();
                        Session.GetTickerCache().EnsureTickers(window.GetViewModel().Model.SelectedMarketObject, window.GetViewModel().Model.TickerType, tickerSymbols);
                        // The session is refreshed after each directory, not once at the end.
                        Session.GetSession().Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop, so directories after the one that failed are not
                // read.
                DXMessageBox.Show(this, ex.Message, global::ResourceStrings.Lookup(-467439702), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
