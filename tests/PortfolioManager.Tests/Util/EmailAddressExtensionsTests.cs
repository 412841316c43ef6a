using PortfolioManager.Common;
using Xunit;

namespace PortfolioManager.Tests.Util
{
    public class EmailAddressExtensionsTests
    {
        [Fact]
        public void CrashReportSenderMustBeOnePlainAddress()
        {
            Assert.True("user@example.com".IsValidEmail(true));
            Assert.True(" user@example.com ".IsValidEmail(true));
            Assert.False("user@localhost".IsValidEmail(true));
            Assert.True("user@localhost".IsValidEmail(false));
            Assert.False("User <user@example.com>".IsValidEmail(true));
            Assert.False("a@example.com, b@example.com".IsValidEmail(false));
            Assert.False("user".IsValidEmail(false));
            Assert.False("".IsValidEmail(false));
        }
    }
}
