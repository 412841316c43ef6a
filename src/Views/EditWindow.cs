using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// The currency conversion map manager's "new" window: CurrencyConversionMapView's view. No file
    /// lays it out, so it has its view model as data context and no content of its own.
    /// </summary>
    [ViewName("NewCurrencyConversionMap")]
    public sealed class EditWindow : TradingDialogs, ViewContext
    {
        private readonly CurrencyConversionMapView viewModel;

        public EditWindow(UserSession session, IObjectCollection<CurrencyConversionMapObject> maps)
        {
            viewModel = new CurrencyConversionMapView(this, session, maps);
            DataContext = GetViewModel();
        }

        public CurrencyConversionMapView GetViewModel()
        {
            return viewModel;
        }
    }
}
