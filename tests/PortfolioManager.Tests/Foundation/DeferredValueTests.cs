using System.Collections.Generic;
using Xunit;

namespace PortfolioManager.Tests.Foundation
{
    public class DeferredValueTests
    {
        [Fact]
        public void ComputesOnFirstReadAgainAfterResetAndSetsUpTriggersOnce()
        {
            var calls = new List<string>();
            int source = 1;
            var value = new DeferredValue<int>(
                () => { calls.Add("compute"); return source * 10; },
                () => calls.Add("prefetch"),
                () => calls.Add("triggers"));

            Assert.False(value.IsValueCreated());
            Assert.Equal(10, value.Value);
            Assert.Equal(10, value.Value);
            source = 2;
            value.Reset();
            Assert.False(value.IsValueCreated());
            Assert.Equal(20, value.Value);

            Assert.Equal(new[] { "prefetch", "compute", "triggers", "prefetch", "compute" }, calls);
        }
    }
}
