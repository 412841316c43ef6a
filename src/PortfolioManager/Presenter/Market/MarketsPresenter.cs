/*
 * Lists the user's markets for binding and offers edit, delete, make-default and clear-default
 * commands that act on the selected market. Each command handler first checks SelectedMarketObject
 * with EntityValidator through the view's dialog service. It then skips markets already marked for
 * deletion. After that it applies its change through MarketCatalog or UserDefaultsManager and
 * refreshes a session. OnNewMarket overrides a base hook: it hands a fresh market query to the
 * view, then refreshes the market catalog's data session. SelectedMarketObject is the state shared
 * by all four handlers.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpo.DB.Exceptions;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Common;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.View;
using PortfolioManager.View.Market;
using PortfolioManager.ViewModel;

namespace PortfolioManager.Presenter.Market
{
    public class MarketsPresenter : PortfolioViewModelBase<IMarketListener>
    {
        /// <summary>
        /// Backing field for the selection; every command handler reads it and none takes a command
        /// parameter.
        /// </summary>
        private MarketObject _selectedMarketObject;
        
        /// <summary>
        /// Built once in the constructor with no canExecute delegate, so the commands are always
        /// enabled and each handler must guard itself.
        /// </summary>
        readonly ICommand _editMarketCommand;
        readonly ICommand _deleteMarketCommand;
        readonly ICommand _makeDefaultCommand;
        readonly ICommand _clearDefaultCommand;

        public MarketsPresenter(IMarketListener view, UserSession portfolioManagerState)
            : base(view, portfolioManagerState, false, true)
        {
            this._editMarketCommand = new RelayCommand(this.editMarketCommandExecute);
            this._deleteMarketCommand = new RelayCommand(this.deleteMarketCommandExecute);
            this._makeDefaultCommand = new RelayCommand(this.makeDefaultCommandExecute);
            this._clearDefaultCommand = new RelayCommand(this.clearDefaultCommandExecute);
        }

        /// <summary>
        /// Goes back to the market catalog on every get instead of caching the collection.
        /// </summary>
        public ReadOnlyCustomBindingList<MarketObject> MarketObjects => this.Session.GetMarketCatalog().GetAllMarkets().DatabaseModelObjectCollection;

        public MarketObject SelectedMarketObject
        {
            get => this._selectedMarketObject;

            set => this.SetProperty(ref this._selectedMarketObject, value, () => this.SelectedMarketObject);
        }

        public ICommand EditMarketCommand => this._editMarketCommand;

        public ICommand DeleteMarketCommand => this._deleteMarketCommand;

        public ICommand MakeDefaultCommand => this._makeDefaultCommand;
        
        public ICommand ClearDefaultCommand => this._clearDefaultCommand;
        
        protected override void OnNewMarket()
        {
            // The query is created first so the view gets it before the catalog's data session is
            // refreshed.
            IObjectSet<MarketObject> newMarkets = this.Session.GetMarketCatalog().CreateMarketQuery();

            this.View.OnMarketsLoaded(this.PortfolioManagerState, newMarkets);

            this.Session.GetMarketCatalog().GetDataSession().Refresh();
        }
        
        void editMarketCommandExecute()
        {
            if (!EntityValidator.ValidateEntity(this.View.GetDialogService(), this.SelectedMarketObject))
            {
                return;
            }

            // A market marked for deletion falls through silently after validation, with no
            // message and no refresh.
            if (!this.SelectedMarketObject.MarkedForDeletionRecord.HasValue)
            {
                // Projects the selected market and passes the result to the view, then refreshes
                // the catalog's data session.
                IModelSource<MarketObject, MarketObject> editedMarket = this.Session.GetMarketCatalog().ProjectMarketList(this.SelectedMarketObject);
                this.View.OnMarketsUpdated(this.PortfolioManagerState, editedMarket);

                this.Session.GetMarketCatalog().GetDataSession().Refresh();
            }
        }
        
        void deleteMarketCommandExecute()
        {
            if (!EntityValidator.ValidateEntity(this.View.GetDialogService(), this.SelectedMarketObject))
            {
                return;
            }

            if (this.SelectedMarketObject.MarkedForDeletionRecord.HasValue)
            {
                return;
            }

            // The confirmation prompt comes only after validation and the deletion check, so no
            // prompt is shown for an invalid or already marked market.
            if (!EntityValidator.ConfirmAction(this.View.GetDialogService()))
            {
                return;
            }

            MarketCatalog.CreateMarketDataSet(this.Session.UserObject, this.Session.GetMarketCatalog().GetAllMarkets());
            // The mark is applied in memory before the refresh that may fail.
            MarketCatalog.SetMarkedForDeletion(this.SelectedMarketObject, true);
            try
            {
                // Unlike edit and OnNewMarket, the delete and default commands refresh the user
                // session from GetSession, not the catalog's data session.
                this.Session.GetSession().Refresh();
            }
            catch (LockingException)
            {
                // On a locking conflict the user is warned, and the mark is set back to false so
                // the selected market is not left marked.
                EntityValidator.ShowWarning(this.View.GetDialogService());

                MarketCatalog.SetMarkedForDeletion(this.SelectedMarketObject, false);
            }
        }

        void makeDefaultCommandExecute()
        {
            if (!EntityValidator.ValidateEntity(this.View.GetDialogService(), this.SelectedMarketObject))
            {
                return;
            }

            if (this.SelectedMarketObject.MarkedForDeletionRecord.HasValue)
            {
                return;
            }

            // Already the default, so there is nothing to write and no refresh happens.
            if (this.SelectedMarketObject.IsDefaultForCurrentUser)
            {
                return;
            }

            UserDefaultsManager.SetDefaultMarket(this.Session.UserObject, this.SelectedMarketObject);
            this.Session.GetSession().Refresh();
        }
        
        void clearDefaultCommandExecute()
        {
            if (!EntityValidator.ValidateEntity(this.View.GetDialogService(), this.SelectedMarketObject))
            {
                return;
            }

            if (this.SelectedMarketObject.MarkedForDeletionRecord.HasValue)
            {
                return;
            }

            // Only the market that is currently default can be cleared; any other selection is a
            // no-op.
            if (!this.SelectedMarketObject.IsDefaultForCurrentUser)
            {
                return;
            }

            UserDefaultsManager.ClearDefaultMarket(this.Session.UserObject, this.SelectedMarketObject);
            this.Session.GetSession().Refresh();
        }
    }
}
