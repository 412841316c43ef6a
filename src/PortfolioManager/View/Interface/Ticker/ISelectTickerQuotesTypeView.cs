namespace PortfolioManager.View.Interface.Ticker
{
    /// <summary>
    /// The dialog that asks which quote types (end-of-day, realtime, tick) of the selected tickers
    /// to clear before they are reloaded; its presenter closes it through Refresh.
    /// </summary>
    public interface ISelectTickerQuotesTypeView : IView
    {
    }
}
