/*
 * View model that creates one trade state and one expense state when constructed and exposes them
 * through read-only properties, so bindings always reach the same two instances.
 */
using PortfolioManager.UI.Window.Trade.Entry.Common.CurrencyConversion;
using PortfolioManager.Util.Binding;

public sealed class TradeViewModel : SimpleBindableObject
{
    private readonly TradeState _tradeState;
    private readonly TradeExpenseState _tradeExpenseState;

    public TradeViewModel()
    {
        _tradeState = new TradeState();
        _tradeExpenseState = new TradeExpenseState();
    }

    public TradeState TradeState
    {
        get { return _tradeState; }
    }

    public TradeExpenseState TradeExpenseState
    {
        get { return _tradeExpenseState; }
    }
}
