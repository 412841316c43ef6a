/*
 * Holds three ticker-keyed lookups built elsewhere, all trades, open trades and trade expenses,
 * and returns each one unchanged from its getter; the constructor stores the dictionaries it
 * receives without copying or checking them.
 */
using System.Collections.Generic;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class TickerTradeLookup
{
    private readonly IReadOnlyDictionary<TickerKey, IReadOnlyCollection<TradeBase>> TradesByTicker;
    private readonly IReadOnlyDictionary<TickerKey, IReadOnlyCollection<TradeBase>> OpenTradesByTicker;
    /// <summary>
    /// Maps each ticker key to that ticker's expenses, read through GetExpensesByTicker.
    /// </summary>
    private readonly IReadOnlyDictionary<TickerKey, IReadOnlyCollection<ITradeExpense>> TradeExpensesList;
    public TickerTradeLookup(IReadOnlyDictionary<TickerKey, IReadOnlyCollection<TradeBase>> trades_by_ticker,
                             IReadOnlyDictionary<TickerKey, IReadOnlyCollection<TradeBase>> open_trades_by_ticker,
                             IReadOnlyDictionary<TickerKey, IReadOnlyCollection<ITradeExpense>> trade_expenses_list)
    {
        // The three dictionaries are kept as separate references, so a key present in one need not
        // appear in the others.
        this.TradesByTicker = trades_by_ticker;
        this.OpenTradesByTicker = open_trades_by_ticker;
        this.TradeExpensesList = trade_expenses_list;
    }
    public IReadOnlyDictionary<TickerKey, IReadOnlyCollection<TradeBase>> GetTradesByTicker()
    {
        return this.TradesByTicker;
    }

    public IReadOnlyDictionary<TickerKey, IReadOnlyCollection<TradeBase>> GetOpenTradesByTicker()
    {
        return this.OpenTradesByTicker;
    }

    public IReadOnlyDictionary<TickerKey, IReadOnlyCollection<ITradeExpense>> GetExpensesByTicker()
    {
        return this.TradeExpensesList;
    }
}
