/*
 * Lets the user build a new watch list. The constructor gets a watch list object from the
 * collection, wraps it in a symbol source and creates it for the session user. The window can then
 * add symbols from MetaStock data directories or a typed list, and remove the selected symbol. It
 * either validates and closes, or simply closes. All symbol edits go through _symbolsSource, whose
 * collection SymbolObjects exposes for binding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

namespace Views
{
    [ViewName("NewWatchList")]
    public sealed partial class WatchListEditor : ManagerWindowBase
    {
        private readonly IObjectCollection<WatchListObject>     _watchLists;
        private readonly WatchListSymbolsSource                 _symbolsSource;
        private readonly ModelChangeLogger<WatchListObject>     _changeLogger;
        private  SymbolObject _selectedSymbolObject;
        private  WatchListObject _watchListObject;
        
        /// <summary>
        /// Order matters: WatchListObject is set first because the symbol source is built from it,
        /// and the symbol source must exist before its symbols are handed to
        /// CreateWatchListForUser.
        /// </summary>
        public WatchListEditor(UserSession session, IObjectCollection<WatchListObject> watchLists)
            : base(session, watchLists.GetSession())
        {
            _watchLists                   = watchLists;
            WatchListObject               = watchLists.GetByKeys<WatchListObject>(Array.Empty<object>());
            _symbolsSource                = new WatchListSymbolsSource(watchLists.GetSession(), false, WatchListObject);
            _changeLogger                 = WatchListDataSource.CreateWatchListForUser(Session.UserObject, watchLists, WatchListObject, _symbolsSource.GetSymbols());
            InitializeComponent();
        }

        
        /// <summary>
        /// Closes without validation or a session refresh.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CreateButton_Click(object sender, RoutedEventArgs e)
        {
            // If validation finds errors they are shown and the window stays open for correction;
            // only a valid watch list refreshes the session and closes.
            var validator = new WatchListObjectValidator(WatchListObject, true);
            if (validator.Errors.HasErrors)
            {
                ValidationDialogs.ShowErrors(this, validator.Errors);
            }
            else
            {
                Session.GetSession().Refresh();
                Close();
            }
        }

        /// <summary>
        /// Resolved through the symbol source on every get rather than cached.
        /// </summary>
        public ReadOnlyCustomBindingList<SymbolObject> SymbolObjects => _symbolsSource.GetSymbols().DatabaseModelObjectCollection;
        
        public SymbolObject SelectedSymbolObject
        {
            get => _selectedSymbolObject;
            set => SetProperty(
                ref _selectedSymbolObject,
                value,
                () => Get(() => SelectedSymbolObject),
                new { SelectedSymbolObject });
        }
            

        public WatchListObject WatchListObject
        {
            get => _watchListObject;
            set => SetProperty(
                ref _watchListObject,
                value,
                () => Get(() => WatchListObject),
                new { WatchListObject });
        }

        private void ReadMetaStockDataButton_Click(object sender, RoutedEventArgs e)
        {
            // Proceeds only when the dialog was shown and its presenter reports that the user did
            // not cancel.
            if (DialogLauncher.TryShowDialog<ImportTickerSymbolsFromMetastockData>(() => new ImportTickerSymbolsFromMetastockData(PortfolioManagerState, Session.GetSession()), out var displayControl, this)
                && !displayControl.GetPresenter().CancelClicked)
            {
                // Starts with just the chosen directory. When subdirectories are included, the
                // immediate child directories are put in front of it; GetDirectories is not
                // recursive. For example, root R with children A and B is read in the order A, B,
                // R.
                IEnumerable<string> listToRead = SequenceExtensions.ToSingleEnumerable(displayControl.GetPresenter().Model.MetastockDataDirectoryPath);
               
                if (displayControl.GetPresenter().Model.IncludeSubdirectories)
                {
                    DirectoryInfo di = new DirectoryInfo(displayControl.GetPresenter().Model.MetastockDataDirectoryPath);
                    // A missing directory is reported, but listToRead still holds the root path,
                    // so the loop below still runs and IsValidDataDirectory decides whether
                    // anything is read.
                    if (!di.Exists)
                    {
                        DXMessageBox.Show(this,$"Directory does not exist: {displayControl.GetPresenter().Model.MetastockDataDirectoryPath}", "Directory does not exist", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        DirectoryInfo[] dirs = di.GetDirectories();
                        listToRead      = dirs.Select(get => get.FullName).Concat(listToRead);
                    }
                }

                try
                {
                    foreach (var filePath in listToRead)
                    {
                        // Paths that fail IsValidDataDirectory are skipped without a message; each
                        // valid one adds its ticker symbols under the market picked in the dialog.
                        if (SecurityCatalog.IsValidDataDirectory(filePath))
                        {
                            var securityCatalog = new SecurityCatalog(filePath);
                            var tickerSymbols   = securityCatalog.GetTickerSymbols();
                            _symbolsSource.AddMissingSymbols(displayControl.GetPresenter().Model.SelectedMarketObject, tickerSymbols);
                        }
                    }
                }
                catch (Exception exception)
                {   
                    // Any exception ends the whole loop, so directories after the failing one are
                    // not read, while symbols already added stay in the list.
                    DXMessageBox.Show(this,exception.Message, "Importing Ticker Symbols", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void AddTickerSymbolButton_Click(object sender, RoutedEventArgs e)
        {
            if (DialogLauncher.TryShowDialog<ImportTickerSymbolsFromListWindow>(() => new ImportTickerSymbolsFromListWindow(PortfolioManagerState, Session.GetSession()), out var displayControl, this)
                && !displayControl.CancelClicked)
            {
                try
                {
                    // Only a FormatException is caught and shown. The typed text is split before
                    // anything is added, so a format error from SplitSymbols adds nothing.
                    var tickerSymbols = ArgumentValidator.SplitSymbols(displayControl.Model.TickerSymbols);
                    _symbolsSource.AddMissingSymbols(displayControl.Model.SelectedMarketObject, tickerSymbols);
                }
                catch (FormatException exception)
                {
                    DXMessageBox.Show(this, exception.Message, "Importing Ticker Symbols", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

       

        private void RemoveSelectedSymbolObjectsButton_Click(object sender, RoutedEventArgs e)
        {
            // Removal happens only when ValidationDialogs.ValidateObject accepts the current
            // selection; otherwise the symbol list is left unchanged.
            if (!ValidationDialogs.ValidateObject(this, SelectedSymbolObject))
                return;
           _symbolsSource.GetSymbols().Remove(SelectedSymbolObject);
        }
    }
}
