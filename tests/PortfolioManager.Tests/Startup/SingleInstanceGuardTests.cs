using System;
using System.Threading;
using Xunit;

namespace PortfolioManager.Tests.Startup
{
    public class SingleInstanceGuardTests
    {
        [Fact]
        public void SecondGuardIsRefusedUntilTheFirstIsDisposed()
        {
            string name = "pm-tests-" + Guid.NewGuid().ToString("N");
            SingleInstanceGuard first = new SingleInstanceGuard(name);
            Assert.True(first.TryAcquire(TimeSpan.Zero));

            // Another copy of the program runs on another thread of its own.
            Assert.False(TryAcquireOnOtherThread(name));
            first.Dispose();
            Assert.True(TryAcquireOnOtherThread(name));
        }

        private static bool TryAcquireOnOtherThread(string name)
        {
            bool acquired = false;
            Thread thread = new Thread(() =>
            {
                using (SingleInstanceGuard second = new SingleInstanceGuard(name))
                {
                    acquired = second.TryAcquire(TimeSpan.Zero);
                }
            });
            thread.Start();
            thread.Join();
            return acquired;
        }
    }
}
