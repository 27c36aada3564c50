using System;
using System.Threading.Tasks;
using SDKGartaFen.ValueObjects.Enums;
using Xunit;

namespace Tests
{
    public class SdkTests
    {
        // An environment the SDK has no URL for is refused before any request is made.
        [Fact]
        public async Task EnvironmentWithoutUrlIsRefusedBeforeAnyRequest()
        {
            var sdk = new SDKGartaFen.SDKGartaFen(GARTAFEN_AMBIENTE.TesteTalrarel);
            await Assert.ThrowsAsync<InvalidOperationException>(() => sdk.SendLogFilesRequest("k", 1, 1, true, "/nonexistent"));
        }
    }
}
