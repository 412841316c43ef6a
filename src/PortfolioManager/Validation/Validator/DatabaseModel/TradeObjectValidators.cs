using FluentValidation;
using PortfolioManager.BusinessModel.UserSellQuantity;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.DatabaseEntityValidator;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    /// <summary>
    /// Field rules of a stored share trade: the open trade rules only.
    /// </summary>
    public sealed class OpenShareTradeObjectRules : OpenTradeBaseValidator<OpenShareTradeObject>
    {
    }

    /// <summary>
    /// Field rules of a stored forex trade: the margin rules of the open trade.
    /// </summary>
    public sealed class OpenForexTradeObjectRules : OpenMarginTradeBaseValidator<OpenForexTradeObject>
    {
    }

    public sealed class OpenShareTradeObjectValidator : OpenTradeBaseObjectValidator<OpenShareTradeObject, OpenShareTradeObjectRules>
    {
        public OpenShareTradeObjectValidator(OpenShareTradeObject openShareTradeObject) : base("Share Trade", openShareTradeObject)
        {
        }
    }

    public sealed class OpenShareMarginTradeObjectValidator : OpenTradeBaseObjectValidator<OpenShareMarginTradeObject, OpenShareMarginTradeObjectRules>
    {
        public OpenShareMarginTradeObjectValidator(OpenShareMarginTradeObject openShareMarginTradeObject) : base("Share Margin Trade", openShareMarginTradeObject)
        {
        }
    }

    public sealed class OpenFuturesTradeObjectValidator : OpenTradeBaseObjectValidator<OpenFuturesTradeObject, OpenFuturesTradeObjectRules>
    {
        public OpenFuturesTradeObjectValidator(OpenFuturesTradeObject openFuturesTradeObject) : base("Futures Trade", openFuturesTradeObject)
        {
        }
    }

    public sealed class OpenForexTradeObjectValidator : OpenTradeBaseObjectValidator<OpenForexTradeObject, OpenForexTradeObjectRules>
    {
        public OpenForexTradeObjectValidator(OpenForexTradeObject openForexTradeObject) : base("Forex Trade", openForexTradeObject)
        {
        }
    }

    /// <summary>
    /// Field rules of a stored close trade, run under the rule set the close validators name
    /// ("Value"): ticker and account chosen, a non-negative price and a
    /// date inside the supported range.
    /// </summary>
    public class CloseTradeBaseObjectRules<T> : AbstractValidator<T>, IObjectValidator<T> where T : CloseTradeBaseObject
    {
        public CloseTradeBaseObjectRules()
        {
            RuleSet("Value", () =>
            {
                RuleFor(o => o.TickerBaseObject).NotNull();
                RuleFor(o => o.AccountObject).NotNull();
                RuleFor(o => o.Price).GreaterThanOrEqualTo(decimal.Zero);
                // Exclusive bounds, as for the open trade date.
                RuleFor(o => o.TransactionDateTime).ExclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate);
            });
        }
    }

    public sealed class CloseShareTradeObjectValidator : CloseTradeBaseObjectValidator<CloseShareTradeObject, CloseTradeBaseObjectRules<CloseShareTradeObject>>
    {
        public CloseShareTradeObjectValidator(CloseShareTradeObject closeShareTradeObject, UserSellQuantitiesList userSellQuantitiesList) : base("Close Share Trade", closeShareTradeObject, userSellQuantitiesList)
        {
        }
    }

    public sealed class CloseShareMarginTradeObjectValidator : CloseTradeBaseObjectValidator<CloseShareMarginTradeObject, CloseTradeBaseObjectRules<CloseShareMarginTradeObject>>
    {
        public CloseShareMarginTradeObjectValidator(CloseShareMarginTradeObject closeShareMarginTradeObject, UserSellQuantitiesList userSellQuantitiesList) : base("Close Share Margin Trade", closeShareMarginTradeObject, userSellQuantitiesList)
        {
        }
    }

    public sealed class CloseFuturesTradeObjectValidator : CloseTradeBaseObjectValidator<CloseFuturesTradeObject, CloseTradeBaseObjectRules<CloseFuturesTradeObject>>
    {
        public CloseFuturesTradeObjectValidator(CloseFuturesTradeObject closeFuturesTradeObject, UserSellQuantitiesList userSellQuantitiesList) : base("Close Futures Trade", closeFuturesTradeObject, userSellQuantitiesList)
        {
        }
    }

    public sealed class CloseForexTradeObjectValidator : CloseTradeBaseObjectValidator<CloseForexTradeObject, CloseTradeBaseObjectRules<CloseForexTradeObject>>
    {
        public CloseForexTradeObjectValidator(CloseForexTradeObject closeForexTradeObject, UserSellQuantitiesList userSellQuantitiesList) : base("Close Forex Trade", closeForexTradeObject, userSellQuantitiesList)
        {
        }
    }
}
