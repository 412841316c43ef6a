using PortfolioManager.UI.Window.ImportTransaction;

namespace PortfolioManager.Validation.Validator.UI.Window.ImportTransaction;

/// <summary>
/// The defaults page: an ordinary and an FX market must be chosen (ImportPage2Validator).
/// </summary>
public sealed class Page2ModelValidator : ValidatorBase
{
    public Page2ModelValidator(Page2Model item)
    {
        ValidateObject<Page2Model, ImportPage2Validator>(nameof(Page2Model), item, ResourceStrings.Lookup(-467416225));
    }
}
