/*
 * Declares FluentValidation rules for open trades and for user objects, each inside a rule set
 * named by the same resource key, so the rules run only when a caller asks for that rule set.
 * WithName sets the field name that appears in error messages.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;

public abstract class OpenTradeBaseValidator<T> : AbstractValidator<T> where T : OpenTradeBaseObject
{
    protected OpenTradeBaseValidator()
    {
        this.RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            this.RuleFor(o => o.TickerBaseObject)//
                .NotNull()
                .WithName(ResourceStrings.Lookup(-467433451));

            this.RuleFor(o => o.AccountObject)//
                .NotNull()
                .WithName(ResourceStrings.Lookup(-467427368));

            this.RuleFor(o => o.BrokerageFormulaObject)//
                .NotNull()
                .WithName(ResourceStrings.Lookup(-467427572));

            // ExclusiveBetween fails for a date equal to either bound.
            this.RuleFor(o => o.TransactionDateTime)//
                .ExclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate)
                .WithName(ResourceStrings.Lookup(-467580218));
        });
    }
}

public sealed class UserObjectRules : AbstractValidator<UserObject>
{
    public UserObjectRules()
    {
        this.RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            this.RuleFor(o => o.Name)//
                .NotNull()
                .Length(1, 64)
                .WithName(ResourceStrings.Lookup(-467430428));

            this.RuleFor(o => o.CurrencyObject)//
                .NotNull()
                .WithName(ResourceStrings.Lookup(-467532118));

            // Length lets a null description pass, so only its size is limited; the name, by
            // contrast, must be non-null and 1 to 64 characters long.
            this.RuleFor(o => o.Description)//
                .Length(0, 2048)
                .WithName(ResourceStrings.Lookup(-467417051));
        });
    }
}
