using System.Windows;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

namespace Views
{
    /// <summary>
    /// Edits one trading-hours period of a template, in the session of the template's period list;
    /// the period is committed only when it passes its rules.
    /// </summary>
    [ViewName("EditMarketTradingHoursPeriod")]
    public sealed partial class EditMarketTradingHoursPeriodWindow : ManagerWindowBase
    {
        private readonly MarketTradingHoursPeriodObject _marketTradingHoursPeriodObject;

        public EditMarketTradingHoursPeriodWindow(UserSession session, IPersistentObjectSet<MarketTradingHoursPeriodObject> period)
            : base(session, period.GetSession())
        {
            _marketTradingHoursPeriodObject = period.Current();

            InitializeComponent();
        }

        public MarketTradingHoursPeriodObject MarketTradingHoursPeriodObject => _marketTradingHoursPeriodObject;

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var validator = new MarketTradingHoursPeriodObjectValidator(MarketTradingHoursPeriodObject);
            if (!validator.Errors.HasErrors)
            {
                Session.GetSession().Refresh();
                Close();
                return;
            }

            ValidationDialogs.ShowErrors(this, validator.Errors);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
