using FluentValidation;
using PortfolioManager.UI.Window.ImportTransaction;

/// <summary>Validates the second page of the transaction import.</summary>
public sealed class ImportPage2Validator : AbstractValidator<Page2Model>
{
 /// <summary>Initializes a new instance of the <see cref="ImportPage2Validator"/> class.</summary>
 public ImportPage2Validator()
 {
  // These rules run only when this named rule set is requested; a plain Validate call skips them.
  RuleSet(ResourceStrings.Lookup(-467416225), DefineMarketRules);
 }

 /// <summary>Defines the market rules.</summary>
 private void DefineMarketRules()
 {
  // A default ordinary market must be chosen before the import can continue.
  RuleFor(model => model.SelectedDefaultOrdinaryMarketObject)
   .NotNull()
   .WithName(ResourceStrings.Lookup(-467640220));

  // A default FX market is required in the same way, checked independently.
  RuleFor(model => model.SelectedDefaultFxMarketObject)
   .NotNull()
   .WithName(ResourceStrings.Lookup(-467640314));
 }
}
