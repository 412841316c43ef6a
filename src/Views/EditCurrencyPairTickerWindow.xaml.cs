using System.Windows;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

namespace Views
{
    /// <summary>
    /// Edits a currency-pair ticker picked in the ticker manager, in the session of the ticker selection;
    /// as for a stock ticker, OK closes only when the ticker passes its rules and its symbol is not
    /// taken on its market.
    /// </summary>
    [ViewName("EditCurrencyPairTicker")]
    public sealed partial class EditCurrencyPairTickerWindow : ManagerWindowBase
    {
        private readonly IPersistentObjectSet<CurrencyPairTickerObject> tickerSet;
        private readonly ModelChangeLogger<CurrencyPairTickerObject> changeLogger;

        public EditCurrencyPairTickerWindow(UserSession userSession, IPersistentObjectSet<CurrencyPairTickerObject> objectSet) : base(userSession, objectSet.GetSession())
        {
            tickerSet = objectSet;

            changeLogger = TickerCache.CreateUserTickerCriteria<CurrencyPairTickerObject>(Session.UserObject, objectSet);

            InitializeComponent();
        }

        public CurrencyPairTickerObject CurrencyPairTickerObject => tickerSet.Current();

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var validator = new CurrencyPairTickerObjectValidator(CurrencyPairTickerObject, true);
            if (!validator.Errors.HasErrors)
            {
                Session.GetSession().Refresh();
                Close();
            }
            else
            {
                ValidationDialogs.ShowErrors(this, validator.Errors);
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
