/*
 * Abstract closing-trade base that binds the inherited CloseTradeQuantities list to this trade
 * when it is constructed.
 */
using PortfolioManager.Collection.BindingList;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public abstract class ImportCloseTradeBase : ImportTradeBase, ICloseTrade, ITradeRecord
  {
    private readonly ListChangeBinder<CloseTradeQuantity, ImportCloseTradeBase> _closeTradeQuantityRelation;

    protected ImportCloseTradeBase()
    {
      // The lambda points an item's ImportCloseTradeBase at this trade.
      _closeTradeQuantityRelation = new ListChangeBinder<CloseTradeQuantity, ImportCloseTradeBase>(this, CloseTradeQuantities,
        (ct, p) => ct.ImportCloseTradeBase = p);
    }
  }
}
