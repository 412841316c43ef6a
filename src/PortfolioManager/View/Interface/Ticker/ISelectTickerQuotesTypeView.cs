namespace PortfolioManager.View.Interface.Ticker
{
    /// <summary>
    /// The dialog in which the user picks the kinds of stored quotes (end of day, realtime, tick) to
    /// clear for the selected tickers; its presenter closes it through Refresh.
    /// </summary>
    public interface ISelectTickerQuotesTypeView : IViewHost2
    {
    }
}
