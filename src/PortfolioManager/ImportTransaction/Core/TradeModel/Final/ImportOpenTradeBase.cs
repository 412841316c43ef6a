/*
 * Abstract base for opening trades that binds the inherited CloseTradeQuantities list to this
 * trade at construction and adds bindable trade-group and brokerage-formula references.
 */
using System.Collections.Generic;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public abstract class ImportOpenTradeBase : ImportTradeBase, IOpenTrade, ITradeRecord
  {
    #region Fields

    private readonly ListChangeBinder<CloseTradeQuantity, ImportOpenTradeBase> _closeTradeQuantityRelation;
    #endregion

    #region Constructor

    protected ImportOpenTradeBase()
    {
      // The lambda sets an item's OpenTrade to this trade, the opening-side counterpart of the
      // link the closing base sets.
      _closeTradeQuantityRelation = new ListChangeBinder<CloseTradeQuantity, ImportOpenTradeBase>(this, CloseTradeQuantities, (ct, p) => ct.OpenTrade = p);
    }

    #endregion

    #region Properties

    /// <summary>
    /// SetProperty tracks only the list reference, so adding items to the list or removing them
    /// never passes through this setter.
    /// </summary>
    private IList<TradeGroupObject> tradeGroupObjects;
    public IList<TradeGroupObject> TradeGroupObjects
    {
      get => tradeGroupObjects;
      set => SetProperty(ref tradeGroupObjects, value, () => TradeGroupObjects);
    }

    #endregion

    #region Properties

    private  BrokerageFormulaObject brokerageFormulaObject;
    public BrokerageFormulaObject BrokerageFormulaObject
    {
      get => brokerageFormulaObject;
      set => SetProperty(ref brokerageFormulaObject, value, () => BrokerageFormulaObject);
    }

    #endregion
  }
}
