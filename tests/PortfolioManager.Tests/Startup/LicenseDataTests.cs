using System.IO;
using System.Xml.Serialization;
using PortfolioManager.License.CustomGenerator;
using Xunit;

namespace PortfolioManager.Tests.Startup
{
    public class LicenseDataTests
    {
        [Fact]
        public void NewDetailsAreAnEvaluationAndTheirXmlReadsBackTheSameDetails()
        {
            LicenseData details = new LicenseData();
            Assert.Equal(LicenseType.Evaluation, details.GetLicenseType());
            Assert.Equal(string.Empty, details.GetLicenseName());

            details.SetLicenseName("A & B <Ltd>");
            details.SetLicenseType(LicenseType.Subscription);
            details.SetEditionType(LicenseEditionType.Standard);
            string xml = details.ToXmlString();

            LicenseData read = (LicenseData)new XmlSerializer(typeof(LicenseData)).Deserialize(new StringReader(xml));
            Assert.Equal("A & B <Ltd>", read.GetLicenseName());
            Assert.Equal(LicenseType.Subscription, read.GetLicenseType());
            Assert.Equal(LicenseEditionType.Standard, read.GetEditionType());
        }
    }
}
