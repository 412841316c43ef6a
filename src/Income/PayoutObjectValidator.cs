using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    /// <summary>
    /// Checks a payout with the rules of PayoutObjectRules: an account, a conversion rate and
    /// an amount above zero.
    /// </summary>
    public sealed class PayoutObjectValidator : ValidatorBase
    {
        public PayoutObjectValidator(PayoutObject payoutObject)
        {
            ValidateObject<PayoutObject, PayoutObjectRules>("Payout", payoutObject, ResourceStrings.Lookup(-467416225));
        }
    }
}
