/*
 * Edits the current stock ticker of a persistent object set. The window shows whichever ticker the
 * set reports as current and offers the session's currency list. The confirm button validates the
 * ticker, then refreshes the session and closes. The other button only closes.
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System.Windows;
using System.Windows.Controls;

namespace Views
{
    [ViewName("EditStockTicker")]
    public sealed partial class EditStockTickerWindow : ManagerWindowBase
    {
        private readonly IPersistentObjectSet<StockTickerObject> stockTickerSet;
        private readonly ModelChangeLogger<StockTickerObject> changeLogger;

        public EditStockTickerWindow(UserSession userSession, IPersistentObjectSet<StockTickerObject> objectSet) : base(userSession, objectSet.GetSession())
        {
            stockTickerSet = objectSet;

            changeLogger = TickerCache.CreateUserTickerCriteria<StockTickerObject>(Session.UserObject, objectSet);

            InitializeComponent();
        }

        /// <summary>
        /// This is read on every access, so it follows the set's current object rather than one
        /// captured at construction.
        /// </summary>
        public StockTickerObject StockTickerObject => stockTickerSet.Current();

        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // A new validator is built on each click, so its errors reflect the ticker as it is
            // now. On errors the window stays open and shows them.
            StockTickerObjectValidator objectValidator = new StockTickerObjectValidator(StockTickerObject, true);
            if (!objectValidator.Errors.HasErrors)
            {
                // Refresh commits the session, so the edited ticker is stored before the window
                // closes.
                Session.GetSession().Refresh();

                Close();
            }
            else
            {
                ValidationDialogs.ShowErrors(this, objectValidator.Errors);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes without validating or refreshing the session.
            Close();
        }

    }
}
