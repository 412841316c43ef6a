/*
 * Adds margin-specific read-only views, whether the margin is fixed and the leverage or
 * per-contract margin, to an open-trade wrapper by casting the object the base wrapper holds back
 * to OpenMarginTradeBaseObject.
 */
using PortfolioManager.DatabaseModel;
using System.Diagnostics.CodeAnalysis;

[SuppressMessage("ReSharper", "NotAccessedField.Local"), SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Local")]
public abstract class OpenMarginTradeWrapper : Views.OpenTradeWrapper
{
    protected OpenMarginTradeWrapper(OpenMarginTradeBaseObject openMarginTradeBaseObject) : base(openMarginTradeBaseObject)
    {
    }

    public OpenMarginTradeBaseObject OpenMarginTradeBaseObject => (OpenMarginTradeBaseObject) this.OpenTradeBaseObject;

    public bool IsFixedMargin => this.OpenMarginTradeBaseObject.IsFixedMargin;

    public decimal LeverageOrMarginPerContract => this.OpenMarginTradeBaseObject.LeverageOrMarginPerContract;
}
