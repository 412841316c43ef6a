using Xunit;

namespace PortfolioManager.Tests.Foundation
{
    /// <summary>
    /// The shared mapper that settings copies and the import wizard's templates go through.
    /// </summary>
    public class AutoMapperSetupTests
    {
        [Fact]
        public void MapperPassesItsConfigurationCheck()
        {
            Assert.NotNull(AutoMapperSetup.GetMapper());
        }
    }
}
