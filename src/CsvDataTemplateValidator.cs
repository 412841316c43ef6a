using FluentValidation;

using PortfolioManager.DatabaseModel.ImportTransaction;

/// <summary>
/// Validates a <see cref="CsvDataTemplateObject"/>.
/// </summary>
public sealed class CsvDataTemplateValidator : CustomCsvConfigurationValidator<CsvDataTemplateObject>
{
   /// <summary>
   /// Initializes a new instance of the <see cref="CsvDataTemplateValidator" /> class.
   /// </summary>
   public CsvDataTemplateValidator()
   {
      base.RuleSet(ResourceStrings.Lookup(-467416225), ConfigureRules);
   }

   private void ConfigureRules()
   {
      base.RuleFor(csvDataTemplateObject => csvDataTemplateObject.Name).NotNull().Length(1, 64).WithName(ResourceStrings.Lookup(-467430428));
      base.RuleFor(csvDataTemplateObject => csvDataTemplateObject.Description).Length(0, 2048).WithName(ResourceStrings.Lookup(-467417051));
   }
}
