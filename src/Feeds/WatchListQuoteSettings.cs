using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.WatchList;

/// <summary>
/// A frozen copy of a watch list panel's quote settings, taken when the grid reloads, so a change
/// in the panel while quotes are being filled does not mix quote types in one pass.
/// </summary>
public sealed class WatchListQuoteSettings
{
    private readonly TickerQuotesType _tickerQuotesType;

    public WatchListQuoteSettings(WatchListGridViewPanelModel model)
    {
        _tickerQuotesType = model.TickerQuotesType;
    }

    public TickerQuotesType GetTickerQuotesType() => _tickerQuotesType;
}
