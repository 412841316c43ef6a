/*
 * A dialog for entering a new futures ticker. The constructor gets a futures ticker object from
 * the given ticker collection, sets its symbol and builds a change logger for the session user,
 * all before the XAML loads. Apply validates the ticker. Only when the validator reports no errors
 * does it refresh the session, clear the cancel flag and close; otherwise it shows the errors and
 * the window stays open. Cancel, or any other way of closing, leaves CancelClicked true, so
 * callers read it after closing to learn whether the entry was accepted.
 */
using System;
using System.Windows;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

namespace Views
{
    [ViewName("NewFuturesTicker")]
    public sealed partial class FuturesTickerEditWindow : ManagerWindowBase
    {
        private readonly IObjectCollection<TickerBaseObject> mTickerBaseObjects;

        private readonly FuturesTickerObject mFuturesTickerObject;

        private readonly ModelChangeLogger<TickerBaseObject> mMutableDatabaseObject;

        /// <summary>
        /// Starts true so that every close path except a successful Apply counts as cancelled.
        /// </summary>
        private bool mCancelClicked = true;

        public FuturesTickerObject FuturesTickerObject => mFuturesTickerObject;

        public ReadOnlyCustomBindingList<MarketObject> MarketObjects => Session.GetMarketCatalog().OrdinaryMarketObjects;

        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

        public bool CancelClicked => mCancelClicked;

        public FuturesTickerEditWindow(UserSession userSession, IObjectCollection<TickerBaseObject> tickerBaseObjects, string symbol)
            : base(userSession, tickerBaseObjects.GetSession())
        {
            mTickerBaseObjects = tickerBaseObjects;
            mFuturesTickerObject = tickerBaseObjects.GetByKeys<FuturesTickerObject>(Array.Empty<object>());
            mFuturesTickerObject.Symbol = symbol;
            mMutableDatabaseObject = TickerCache.CreateUserTickerCriteria<TickerBaseObject>(Session.UserObject, tickerBaseObjects);
            // Runs after the fields are assigned, so bindings to FuturesTickerObject and the lists
            // see the prepared ticker with its symbol already set.
            InitializeComponent();
        }

        private void OnApplyClicked(object sender, RoutedEventArgs e)
        {
            FuturesTickerObjectValidator futuresTickerObjectValidator = new FuturesTickerObjectValidator(FuturesTickerObject, true);
            if (!futuresTickerObjectValidator.Errors.HasErrors)
            {
                Session.GetSession().Refresh();
                mCancelClicked = false;
                Close();
            }
            else
            {
                ValidationDialogs.ShowErrors(this, futuresTickerObjectValidator.Errors);
            }
        }

        private void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
