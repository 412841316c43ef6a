using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

/// <summary>
/// Checks one imported trade against its rule class (the validation rule set); the errors are
/// filed under the display text of the trade's instrument type.
/// </summary>
public abstract class ImportTradeBaseValidator<ObjectT, RulesT> : ValidatorBase where ObjectT : ImportTradeBase where RulesT : IValidator<ObjectT>, new()
{
    protected ImportTradeBaseValidator(ObjectT item)
    {
        SelectOption display = EnumDisplayCache.GetDisplay(item.InstrumentType);
        ValidateObject<ObjectT, RulesT>(display.Display, item, ResourceStrings.Lookup(-467416225));
    }
}

/// <summary>
/// The open trade rules with nothing added, for open trades that have no rules of their own.
/// </summary>
public sealed class ImportOpenTradeRules<T> : OpenTradeValidator<T> where T : ImportOpenTradeBase
{
}

/// <summary>
/// The close trade rules with nothing added; every kind of imported close uses them.
/// </summary>
public sealed class ImportCloseTradeRules<T> : ImportCloseTradeValidatorBase<T> where T : ImportCloseTradeBase
{
}

public sealed class ImportOpenShareTradeValidator : ImportTradeBaseValidator<ImportOpenShareTrade, ImportOpenTradeRules<ImportOpenShareTrade>>
{
    public ImportOpenShareTradeValidator(ImportOpenShareTrade item) : base(item)
    {
    }
}

public sealed class ImportOpenShareMarginTradeValidator : ImportTradeBaseValidator<ImportOpenShareMarginTrade, ImportOpenShareMarginTradeRules>
{
    public ImportOpenShareMarginTradeValidator(ImportOpenShareMarginTrade item) : base(item)
    {
    }
}

public sealed class ImportOpenFuturesTradeValidator : ImportTradeBaseValidator<ImportOpenFuturesTrade, ImportOpenFuturesTradeRules>
{
    public ImportOpenFuturesTradeValidator(ImportOpenFuturesTrade item) : base(item)
    {
    }
}

public sealed class ImportOpenForexTradeValidator : ImportTradeBaseValidator<ImportOpenForexTrade, ImportOpenForexTradeRules>
{
    public ImportOpenForexTradeValidator(ImportOpenForexTrade item) : base(item)
    {
    }
}

public sealed class ImportCloseShareTradeValidator : ImportTradeBaseValidator<ImportCloseShareTrade, ImportCloseTradeRules<ImportCloseShareTrade>>
{
    public ImportCloseShareTradeValidator(ImportCloseShareTrade item) : base(item)
    {
    }
}

public sealed class ImportCloseShareMarginTradeValidator : ImportTradeBaseValidator<ImportCloseShareMarginTrade, ImportCloseTradeRules<ImportCloseShareMarginTrade>>
{
    public ImportCloseShareMarginTradeValidator(ImportCloseShareMarginTrade item) : base(item)
    {
    }
}

public sealed class ImportCloseFuturesTradeValidator : ImportTradeBaseValidator<ImportCloseFuturesTrade, ImportCloseTradeRules<ImportCloseFuturesTrade>>
{
    public ImportCloseFuturesTradeValidator(ImportCloseFuturesTrade item) : base(item)
    {
    }
}

public sealed class ImportCloseForexTradeValidator : ImportTradeBaseValidator<ImportCloseForexTrade, ImportCloseTradeRules<ImportCloseForexTrade>>
{
    public ImportCloseForexTradeValidator(ImportCloseForexTrade item) : base(item)
    {
    }
}
