/*
 * Final import model of an opening trade: a trade record plus its brokerage formula and its trade
 * group objects.
 */
using PortfolioManager.DatabaseModel;
using System.Collections.Generic;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
    public interface IOpenTrade : ITradeRecord
    {
        BrokerageFormulaObject BrokerageFormulaObject { get; }

        IList<TradeGroupObject> TradeGroupObjects { get; }
    }
}
