/*
 * Values a forex margin trade, either newly opened or closing against an open trade, by scaling a
 * price by the open trade's lot size. Both constructors hand the trade data to MarginTradeBase,
 * and ComputeMarketExposure overrides its hook by multiplying that face value by Quantity.
 */
using System;

using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

namespace Views
{
public sealed class ForexMarginTrade : MarginTradeBase
{
public ForexMarginTrade(
IBusinessModelState state,
OpenForexTradeObject openTrade,
Decimal quantity,
Decimal price)
: base(state, openTrade, quantity, Decimal.One, price)
{
this.Initialize();
}

public ForexMarginTrade(
IBusinessModelState state,
OpenForexTradeObject openTrade,
Decimal quantity,
CloseTradeQuantityObject closeQuantity,
CloseForexTradeObject closeTrade,
Decimal price)
: base(state, openTrade, Decimal.One, quantity, closeQuantity, closeTrade, price)
{
this.Initialize();
}

private void Initialize()
{
}

public OpenForexTradeObject OpenForexTradeObject
{
get
{
return (OpenForexTradeObject)this.OpenTradeBaseObject;
}
}

public CurrencyPairTicker CurrencyPairTicker
{
get
{
return (CurrencyPairTicker)this.Ticker;
}
}

public Decimal LotSize
{
get
{
return this.OpenForexTradeObject.LotSize;
}
}

public Money ContractFaceValueAtBuyPrice
{
get
{
return this.ComputeFaceValue(this.CostBasisPrice);
}
}

/// <summary>
/// Same formula as the buy-side value, but priced at SelectedSellPrice instead of CostBasisPrice.
/// </summary>
public Money ContractFaceValueAtSellPrice
{
get
{
return this.ComputeFaceValue(this.SelectedSellPrice);
}
}

private Money ComputeFaceValue(
Money price)
{
return price * this.LotSize;
}

/// <summary>
/// For example, price 1.25, lot size 100000 and quantity 2 give a face value of 125000 and an
/// exposure of 250000.
/// </summary>
protected override Money ComputeMarketExposure(
Money price)
{
Money faceValue = this.ComputeFaceValue(price);
return faceValue * this.Quantity;
}
}
}
