using FluentValidation;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Rules of an account deposit or withdrawal: it belongs to an account, carries a conversion rate,
/// has an amount above zero (the transaction type gives the sign) and a date within the bounds.
/// The rules apply only when this rule set is selected.
/// </summary>
public sealed class AccountTransactionValidator : AbstractValidator<AccountTransactionObject>
{
    public AccountTransactionValidator()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(x => x.AccountObject).NotNull().WithName(ResourceStrings.Lookup(-467427368));
            RuleFor(x => x.CurrencyConversionRateObject).NotNull().WithName(ResourceStrings.Lookup(-467634212));
            RuleFor(x => x.Amount).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467416675));
            RuleFor(x => x.TransactionDate).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate);
        });
    }
}

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    /// <summary>
    /// Checks a conversion rate with the rules of CurrencyConversionRateValidator.
    /// </summary>
    public sealed class CurrencyConversionRateObjectValidator : ValidatorBase
    {
        public CurrencyConversionRateObjectValidator(CurrencyConversionRateObject currencyConversionRateObject)
        {
            ValidateObject<CurrencyConversionRateObject, CurrencyConversionRateValidator>("Currency Conversion Rate", currencyConversionRateObject, ResourceStrings.Lookup(-467416225));
        }
    }

    /// <summary>
    /// Checks an account transaction with the rules of AccountTransactionValidator.
    /// </summary>
    public sealed class AccountTransactionObjectValidator : ValidatorBase
    {
        public AccountTransactionObjectValidator(AccountTransactionObject accountTransactionObject)
        {
            ValidateObject<AccountTransactionObject, AccountTransactionValidator>("Account Transaction", accountTransactionObject, ResourceStrings.Lookup(-467416225));
        }
    }
}
