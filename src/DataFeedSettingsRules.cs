using FluentValidation;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DataFeed.Core.Plugin.Setting.Common;

public sealed class DataFeedSettingsRules : AbstractValidator<IDataFeedSettings> {
    /// <summary>
    /// All limits are inclusive: errors 1 to 10000, threads 1 to 16, interval and throttle 1 to
    /// 86400 seconds (one day), requests 1 to 100. Zero fails every rule. Rules apply only when
    /// this named rule set is validated.
    /// </summary>
    public DataFeedSettingsRules() { this.RuleSet(ResourceStrings.GetMessage(-467416225), () => { this.RuleFor(a => a.CommonSettings.MaxErrors).InclusiveBetween(1, 10000).WithName(ResourceStrings.GetMessage(-467634545)); this.RuleFor(a => a.CommonSettings.MaxThreads).InclusiveBetween(1, 16).WithName(ResourceStrings.GetMessage(-467418674)); this.RuleFor(a => a.CommonSettings.UpdateIntervalInSeconds).InclusiveBetween(1, 86400).WithName(ResourceStrings.GetMessage(-467634532)); this.RuleFor(a => a.CommonSettings.MaximumNumberOfRequests).InclusiveBetween(1, 100).WithName(ResourceStrings.GetMessage(-467634522)); this.RuleFor(a => a.CommonSettings.ThrottleTimeSpanInSeconds).InclusiveBetween(1, 86400).WithName(ResourceStrings.GetMessage(-467634617)); }); }
}
