using System.Windows;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

namespace Views
{
    /// <summary>
    /// Edits a futures ticker picked in the ticker manager, in the session of the ticker selection;
    /// as for a stock ticker, OK closes only when the ticker passes its rules and its symbol is not
    /// taken on its market.
    /// </summary>
    [ViewName("EditFuturesTicker")]
    public sealed partial class EditFuturesTickerWindow : ManagerWindowBase
    {
        private readonly IPersistentObjectSet<FuturesTickerObject> tickerSet;
        private readonly ModelChangeLogger<FuturesTickerObject> changeLogger;

        public EditFuturesTickerWindow(UserSession userSession, IPersistentObjectSet<FuturesTickerObject> objectSet) : base(userSession, objectSet.GetSession())
        {
            tickerSet = objectSet;

            changeLogger = TickerCache.CreateUserTickerCriteria<FuturesTickerObject>(Session.UserObject, objectSet);

            InitializeComponent();
        }

        public FuturesTickerObject FuturesTickerObject => tickerSet.Current();

        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var validator = new FuturesTickerObjectValidator(FuturesTickerObject, true);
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
