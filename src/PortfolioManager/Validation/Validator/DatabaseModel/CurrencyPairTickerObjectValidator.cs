/*
 * Validates a currency pair ticker through the ticker base validator, which is given only the
 * error label and the pair rules.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
  public sealed class CurrencyPairTickerObjectValidator : TickerBaseObjectValidator<CurrencyPairTickerObject, CurrencyPairValidator>
  {
    public CurrencyPairTickerObjectValidator(CurrencyPairTickerObject dataObject, bool checkIfDuplicate)
      : base(GetErrorPrefix(dataObject), dataObject, checkIfDuplicate)
    {
    }

    /// <summary>
    /// This is static so it can build the label before the base constructor runs. It uses the
    /// symbol when the symbol is not blank.
    /// </summary>
    private static string GetErrorPrefix(CurrencyPairTickerObject dataObject)
    {
      if (!string.IsNullOrWhiteSpace(dataObject.Symbol))
        return string.Format("Currency pair '{0}'", dataObject.Symbol);
      return "Currency pair";
    }
  }
}
