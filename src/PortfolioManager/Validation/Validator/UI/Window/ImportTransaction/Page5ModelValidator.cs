using PortfolioManager.UI.Window.ImportTransaction;

namespace PortfolioManager.Validation.Validator.UI.Window.ImportTransaction;

/// <summary>
/// The account page: an account, a trade group list and a brokerage formula must be chosen
/// (Page5Validator, whose rules sit in the rule set named after the page model).
/// </summary>
public sealed class Page5ModelValidator : ValidatorBase
{
    public Page5ModelValidator(Page5Model item)
    {
        ValidateObject<Page5Model, Page5Validator>(nameof(Page5Model), item, typeof(Page5Model).FullName);
    }
}
