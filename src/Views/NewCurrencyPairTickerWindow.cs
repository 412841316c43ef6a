/*
 * Creates a currency pair ticker for a given symbol through a ticker collection and lets the user
 * fill it in against the FX markets and the currency list. The object is taken from the collection
 * with an empty key array at construction and seeded with the symbol, so it exists before the user
 * confirms. Confirming validates it, refreshes the session and clears CancelClicked. The other
 * button closes and leaves CancelClicked true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

namespace Views
{
    [ViewName("NewCurrencyPairTicker")]
    public sealed partial class NewCurrencyPairTickerWindow : ManagerWindowBase
    {
        private readonly IObjectCollection<TickerBaseObject> tickerCollection;
        private readonly CurrencyPairTickerObject currencyPairTickerObject;
        private readonly ModelChangeLogger<TickerBaseObject> changeLogger;
        private bool cancelClicked = true;

        public NewCurrencyPairTickerWindow(UserSession userSession, IObjectCollection<TickerBaseObject> collection, string symbol) : base(userSession, collection.GetSession())
        {
            tickerCollection = collection;
            // The ticker is fetched once with no keys and kept for the window's lifetime. Every
            // binding reaches this same instance through CurrencyPairTickerObject.
            currencyPairTickerObject = collection.GetByKeys<CurrencyPairTickerObject>(Array.Empty<object>());

            // Initialize defaul values for the new object
            currencyPairTickerObject.Symbol = symbol;

            changeLogger = TickerCache.CreateUserTickerCriteria<TickerBaseObject>(Session.UserObject, collection);

            InitializeComponent();
        }

        public CurrencyPairTickerObject CurrencyPairTickerObject => currencyPairTickerObject;

        /// <summary>
        /// Only FX markets are offered here, unlike the import window, which lists all markets.
        /// </summary>
        public ReadOnlyCustomBindingList<MarketObject> MarketObjects => Session.GetMarketCatalog().FxMarketObjects;

        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

        public bool CancelClicked
        {
            get => cancelClicked;
            private set => cancelClicked = value;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            CurrencyPairTickerObjectValidator objectValidator = new CurrencyPairTickerObjectValidator(CurrencyPairTickerObject, true);
            if (!objectValidator.Errors.HasErrors)
            {
                // Refresh runs only after validation passes, and before CancelClicked is cleared
                // and the window closes.
                Session.GetSession().Refresh();

                CancelClicked = false;
                Close();
            }
            else
            {
                ValidationDialogs.ShowErrors(this, objectValidator.Errors);
            }
        }

        private void Button_Click_0(object sender, RoutedEventArgs e)
        {
            // Closes without validating or refreshing, so CancelClicked stays true.
            Close();
        }

    }
}
