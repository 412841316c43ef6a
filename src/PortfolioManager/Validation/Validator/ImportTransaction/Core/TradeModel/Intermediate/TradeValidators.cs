using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;

namespace PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;

/// <summary>
/// Field rules every trade read from the source must pass before it is mapped to an import trade
/// (validation rule set only): a market and a symbol to find the ticker by, a date in range, a
/// positive quantity and price, and a positive conversion rate when the source gives one.
/// </summary>
public sealed class IntermediateTradeRules<T> : AbstractValidator<T> where T : TradeBase
{
    public IntermediateTradeRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(x => x.MarketName).NotEmpty();
            RuleFor(x => x.TickerSymbol).NotEmpty();
            RuleFor(x => x.PositionType).IsInEnum();
            RuleFor(x => x.TransactionDateTime).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate).WithName(ResourceStrings.Lookup(-467580218));
            RuleFor(x => x.Quantity).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467415430));
            RuleFor(x => x.Price).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467425653));
            RuleFor(x => x.CurrencyConversionRate).GreaterThan(decimal.Zero).When(x => x.CurrencyConversionRate.HasValue);
        });
    }
}

/// <summary>
/// Futures add a positive tick size and tick value to the margin rules.
/// </summary>
public sealed class IntermediateOpenFuturesTradeRules : IntermediateOpenMarginTradeRules<OpenFuturesTrade>
{
    public IntermediateOpenFuturesTradeRules()
    {
        RuleSet(typeof(OpenFuturesTrade).FullName, () =>
        {
            RuleFor(x => x.TickSize).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467581202));
            RuleFor(x => x.TickValue).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467581186));
        });
    }
}

/// <summary>
/// Runs the common field rules on a trade read from the source; the errors are filed under the
/// display text of its instrument type.
/// </summary>
public abstract class IntermediateTradeValidator<ObjectT> : ValidatorBase where ObjectT : TradeBase
{
    /// <summary>
    /// The rule set of the margin rules (IntermediateOpenMarginTradeRules).
    /// </summary>
    private const string MarginRuleSet = "MarginConstraints";

    private readonly string label;

    protected IntermediateTradeValidator(ObjectT item)
    {
        label = EnumDisplayCache.GetDisplay(item.InstrumentType).Display;
        ValidateObject<ObjectT, IntermediateTradeRules<ObjectT>>(label, item, ResourceStrings.Lookup(-467416225));
    }

    /// <summary>
    /// Adds the margin rules and those the rule class keeps under the trade type's full name.
    /// </summary>
    protected void ValidateMargin<RulesT>(ObjectT item) where RulesT : IValidator<ObjectT>, new()
    {
        ValidateObject<ObjectT, RulesT>(label, item, MarginRuleSet, typeof(ObjectT).FullName);
    }
}

public sealed class OpenShareTradeValidator : IntermediateTradeValidator<OpenShareTrade>
{
    public OpenShareTradeValidator(OpenShareTrade item) : base(item)
    {
    }
}

public sealed class OpenShareMarginTradeValidator : IntermediateTradeValidator<OpenShareMarginTrade>
{
    public OpenShareMarginTradeValidator(OpenShareMarginTrade item) : base(item)
    {
        ValidateMargin<IntermediateOpenMarginTradeRules<OpenShareMarginTrade>>(item);
    }
}

public sealed class OpenFuturesTradeValidator : IntermediateTradeValidator<OpenFuturesTrade>
{
    public OpenFuturesTradeValidator(OpenFuturesTrade item) : base(item)
    {
        ValidateMargin<IntermediateOpenFuturesTradeRules>(item);
    }
}

public sealed class OpenForexTradeValidator : IntermediateTradeValidator<OpenForexTrade>
{
    public OpenForexTradeValidator(OpenForexTrade item) : base(item)
    {
        ValidateMargin<IntermediateOpenForexTradeRules>(item);
    }
}

public sealed class CloseShareTradeValidator : IntermediateTradeValidator<CloseShareTrade>
{
    public CloseShareTradeValidator(CloseShareTrade item) : base(item)
    {
    }
}

public sealed class CloseShareMarginTradeValidator : IntermediateTradeValidator<CloseShareMarginTrade>
{
    public CloseShareMarginTradeValidator(CloseShareMarginTrade item) : base(item)
    {
    }
}

public sealed class CloseFuturesTradeValidator : IntermediateTradeValidator<CloseFuturesTrade>
{
    public CloseFuturesTradeValidator(CloseFuturesTrade item) : base(item)
    {
    }
}

public sealed class CloseForexTradeValidator : IntermediateTradeValidator<CloseForexTrade>
{
    public CloseForexTradeValidator(CloseForexTrade item) : base(item)
    {
    }
}
