using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Views
{
    [ViewName( "EditWatchList" )]
    public sealed partial class AddEditWatchListView : ManagerWindowBase
    {
        private readonly IPersistentObjectSet<WatchListObject> DialogWindowM;
        private readonly WatchListSymbolsSource M;
        private readonly ModelChangeLogger<WatchListObject> ObjectCollection;
        private SymbolObject SelectedSymbol;

        /// <summary>
        /// The base and the symbol source each get their own copy of the watch list object, while
        /// WatchListObject reads the live current object from the set.
        /// </summary>
        public AddEditWatchListView( UserSession parentModel, IPersistentObjectSet<WatchListObject> DialogWindowM ) : base( parentModel , DialogWindowM.GetSession() )
        {
            this.DialogWindowM                                = DialogWindowM;
            M                                                 = new WatchListSymbolsSource( DialogWindowM.GetSession() , false , DialogWindowM.Current() );
            // Built before InitializeComponent so bindings to symbols find the collection already
            // in place.
            ObjectCollection = WatchListDataSource.CreateWatchListForUser( Session.UserObject , DialogWindowM , DialogWindowM.Current() , M.GetSymbols() );
            InitializeComponent();
        }

        private void Button_Cancel_OnClick( object a , RoutedEventArgs b )
        {
            Close();
        }
        
        private void Button_OK_OnClick( object a , RoutedEventArgs b )
        {
            // Validates the current watch list; nothing is written and the window stays open while
            // any error remains.
            WatchListObjectValidator V = new WatchListObjectValidator( WatchListObject , true );
            if( !V.Errors.HasErrors )
            {
                // Applies all pending session changes, not only this watch list's.
                Session.GetSession().Refresh();
                Close();
            }
            else
            {
                ValidationDialogs.ShowErrors( this , V.Errors );
            }
        }
        
        public ReadOnlyCustomBindingList<SymbolObject> SymbolObjects
        {
            get
            {
                return M.GetSymbols().DatabaseModelObjectCollection;
            }
        }

        public SymbolObject SelectedSymbolObject
        {
            get
            {
                return SelectedSymbol;
            }
            set
            {
                this.SetProperty( ref SelectedSymbol , value , () => Get( () => SelectedSymbolObject ) , new PropertyChangeInfo< SymbolObject >( SelectedSymbolObject ) );
            }
        }

        public WatchListObject WatchListObject
        {
            get
            {
                return DialogWindowM.Current();
            }
        }

        /// <summary>
        /// Imports typed tickers into the chosen market; a dialog that fails to show or is
        /// cancelled leaves the list unchanged.
        /// </summary>
        private void Button_Connect_OnClick( object a , RoutedEventArgs b )
        {
            if( DialogLauncher.TryShowDialog( () => new ImportTickerSymbolsFromListWindow( PortfolioManagerState , Session.GetSession() ) , out ImportTickerSymbolsFromListWindow model , this ) == false ) return;
            if( model.CancelClicked ) return;
            try
            {
                // A FormatException from ticker parsing shows its message and aborts the whole
                // import, so none of the entered symbols are added.
                String[] symbols = ArgumentValidator.SplitSymbols( model.Model.TickerSymbols );
                M.AddMissingSymbols( model.Model.SelectedMarketObject , symbols );
            }
            catch( FormatException e )
            {
                DevExpress.Xpf.Core.DXMessageBox.Show( this , e.Message , ResourceStrings.Lookup( -467650291 ) , MessageBoxButton.OK , MessageBoxImage.Error );
            }
        }

        /// <summary>
        /// Collects ticker symbols from a market data folder and, if requested, its immediate
        /// subfolders (one level only).
        /// </summary>
        private void Button_DirConnect_OnClick( object low , RoutedEventArgs @new )
        {
            if( DialogLauncher.TryShowDialog( () => new ImportTickerSymbolsFromMetastockData( PortfolioManagerState , Session.GetSession() ) , out ImportTickerSymbolsFromMetastockData parentModel , this ) == false ) return;
            if( parentModel.GetPresenter().CancelClicked ) return;
            IEnumerable< String > symbolPaths = SequenceExtensions.ToSingleEnumerable( parentModel.GetPresenter().Model.MetastockDataDirectoryPath );
            // A missing root folder only shows an error; the loop below still runs with the root
            // path alone, which then fails the data directory check.
            if( parentModel.GetPresenter().Model.IncludeSubdirectories )
            {
                DirectoryInfo di = new DirectoryInfo( parentModel.GetPresenter().Model.MetastockDataDirectoryPath );
                if( !di.Exists )
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show( this , ResourceStrings.Lookup( -467505669 ) + parentModel.GetPresenter().Model.MetastockDataDirectoryPath , ResourceStrings.Lookup( -467650269 ) , MessageBoxButton.OK , MessageBoxImage.Error );
                }
                else
                {
                    IEnumerable< String > dirs    = di.GetDirectories().Select( get => get.FullName );
                    // Subfolders are scanned before the root folder.
                    symbolPaths = dirs.Concat( symbolPaths );
                }
            }

            try
            {
                // Folders failing the data directory check are skipped silently; any exception
                // stops the loop, keeping symbols already added from earlier folders.
                foreach( String symbolPath in symbolPaths )
                {
                    if( SecurityCatalog.IsValidDataDirectory( symbolPath ) )
                    {
                        SecurityCatalog file = new SecurityCatalog( symbolPath );
                        String[] symbol = file.GetTickerSymbols();
                        M.AddMissingSymbols( parentModel.GetPresenter().Model.SelectedMarketObject , symbol );
                    }
                }
            }
            catch( Exception e )
            {
                DevExpress.Xpf.Core.DXMessageBox.Show( this , e.Message , ResourceStrings.Lookup( -467439702 ) , MessageBoxButton.OK , MessageBoxImage.Error );
            }
        }

        private void Button_Remove_OnClick( object low , RoutedEventArgs @new )
        {
            // Removes only a symbol that passes validation, such as a non-null selection.
            if( ValidationDialogs.ValidateObject( this , SelectedSymbolObject ) )
            {
                M.GetSymbols().Remove( SelectedSymbolObject );
            }
        }
      
    }

}
