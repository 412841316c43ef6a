/*
 * Walks a graph of import trades linked through close trade quantities and calls the given action
 * once per trade key. The shared key set stops the walk at trades already seen, so cycles between
 * open and close trades end. TryAddKey can mark a key in advance so that later visits skip it.
 */
using System;
using System.Collections.Generic;

using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

public sealed class TradeVisitor
{
    private readonly HashSet<TradeKey> tradeValues;

    public TradeVisitor()
    {
        this.tradeValues = new HashSet<TradeKey>();
    }

    public bool TryAddKey(ITradeEntry thisOpentrade)
    {
        return this.tradeValues.Add(thisOpentrade.TradeKey);
    }

    public void VisitTrade(ITradeEntry thisOpentrade, Action<ITradeEntry> assignQuantity)
    {
        if (!tradeValues.Contains(thisOpentrade.TradeKey))
        {
            tradeValues.Add(thisOpentrade.TradeKey);
            // The action runs before the recursion, so a trade is handled before the trades linked
            // to it.
            assignQuantity(thisOpentrade);

            //Recursion to the matched open trade.
            this.VisitCloseQuantities(thisOpentrade.CloseTradeQuantities, assignQuantity);
        }
    }

    public void VisitCloseQuantities(IEnumerable<CloseTradeQuantity> closeTradeQuantities, Action<ITradeEntry> assignQuantity)
    {
        foreach (var closeTradeQuantity in closeTradeQuantities)
        {
            this.VisitTrade(closeTradeQuantity.OpenTrade, assignQuantity);
            this.VisitTrade(closeTradeQuantity.ImportCloseTradeBase, assignQuantity);
        }
    }
}
