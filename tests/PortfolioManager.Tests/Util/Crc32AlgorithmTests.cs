using System.Text;
using Xunit;

namespace PortfolioManager.Tests.Util
{
    public class Crc32AlgorithmTests
    {
        [Fact]
        public void ChecksumOfStandardCheckString()
        {
            using (var crc = new Crc32Algorithm())
            {
                crc.ComputeHash(Encoding.ASCII.GetBytes("123456789"));
                Assert.Equal(0xCBF43926u, crc.GetChecksum());
            }
        }
    }
}
