using FluentValidation;
using PortfolioManager.DataFeed.Core.Plugin.Setting;

public sealed class CustomPluginSettingsValidator : AbstractValidator<ICustomPluginSettings>
{
    #region Public Constructors

    public CustomPluginSettingsValidator()
    {
        // Both rules run only when validation asks for this named set. NotEmpty fails on null as
        // well as on empty values.
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(x => x.DefaultSettings).NotEmpty().WithName(ResourceStrings.Lookup(-467634682));
            RuleFor(x => x.Settings).NotEmpty().WithName(ResourceStrings.Lookup(-467423408));
        });
    }

    #endregion Public Constructors
}
