using System;
using Drarivan.ISISXpressSdk;
using Xunit;

namespace Simple.Tests.IsisXpressSdk
{
    public class IsisXpressTests
    {
        [Fact]
        public void IsisXpress_In64BitProcess_RefusesBeforeLoadingTheWorker()
        {
            Assert.Equal(8, IntPtr.Size);
            // The guard comes before the loader, so the missing embedded worker is never reached.
            var ex = Assert.Throws<PlatformNotSupportedException>(() => new IsisXpress());
            Assert.Contains("64-bit", ex.Message);
        }
    }
}
