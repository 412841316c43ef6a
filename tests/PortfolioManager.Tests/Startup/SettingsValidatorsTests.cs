using PortfolioManager.AppSetting;
using PortfolioManager.Validation.Validator.AppSetting;
using Xunit;

namespace PortfolioManager.Tests.Startup
{
    public class SettingsValidatorsTests
    {
        [Fact]
        public void DataFeedSettingsWithNoDaysOfTickDataAreRefused()
        {
            UserDataFeedSettings settings = new UserDataFeedSettings();
            Assert.False(new UserDataFeedSettingsValidator(settings).Errors.HasErrors);

            settings.MaximumNumberOfDaysOfTickDataToDownload = 0;
            Assert.True(new UserDataFeedSettingsValidator(settings).Errors.HasErrors);
        }
    }
}
