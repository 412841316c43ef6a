/*
 * Validates a stock ticker by handing it to the shared ticker validator with a display name. A
 * blank or whitespace symbol gets a fixed name; any other symbol is formatted into the name.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel;

public sealed class StockTickerObjectValidator : TickerBaseObjectValidator<StockTickerObject, StockTickerValidator>
{
    /// <summary>
    /// The name is computed in a static helper because the base constructor runs all validation and
    /// needs the name as an argument.
    /// </summary>
    public StockTickerObjectValidator(StockTickerObject item, bool checkIfDuplicate)
        : base(GetValidationName(item), item, checkIfDuplicate)
    {
    }

    private static string GetValidationName(StockTickerObject item)
    {
        if (string.IsNullOrWhiteSpace(item.Symbol))
        {
            return ResourceStrings.Lookup(-467634387);
        }
        return string.Format(ResourceStrings.Lookup(-467643702), item.Symbol);
    }
}
