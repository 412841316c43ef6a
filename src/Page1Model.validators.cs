using FluentValidation;
using PortfolioManager.UI.Window.ImportTransaction;

/// <summary>
/// Rules live in a named rule set, so they run only when validation asks for that set.
/// </summary>
public sealed class Page1ModelRules : AbstractValidator<Page1Model>
{
    public Page1ModelRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(x => x.ColumnToFieldMaps).NotNull().WithName(ResourceStrings.Lookup(-467640189));
            RuleFor(x => x.DataTable).NotNull().WithName(ResourceStrings.Lookup(-467640146));
            // Runs only when DataTable is set, so a null table fails the NotNull rule above
            // instead of throwing while reading Rows.
            RuleFor(x => x.DataTable.Rows.Count).GreaterThan(0)
                .When(t => t.DataTable != null)
                .WithMessage(ResourceStrings.Lookup(-467640129));
        });
    }
}
