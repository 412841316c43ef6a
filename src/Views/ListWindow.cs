using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// The currency conversion map manager's "edit" window: CurrencyConversionMapEditor's view. No
    /// file lays it out, so it has its view model as data context and no content of its own.
    /// </summary>
    [ViewName("EditCurrencyConversionMap")]
    public sealed class ListWindow : TradingDialogs, ViewContext
    {
        private readonly CurrencyConversionMapEditor viewModel;

        public ListWindow(UserSession session, IPersistentObjectSet<CurrencyConversionMapObject> maps)
        {
            viewModel = new CurrencyConversionMapEditor(this, session, maps);
            DataContext = GetViewModel();
        }

        public CurrencyConversionMapEditor GetViewModel()
        {
            return viewModel;
        }
    }
}
