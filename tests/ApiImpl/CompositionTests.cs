using BRIRETO.Api.Impl;
using BRIRETO.Api.Internal.Impl;
using Xunit;

namespace BRIRETO.Tests.ApiImpl
{
    public class CompositionTests
    {
        // Each factory runs container.Verify(): every registration resolves, with no lifestyle mismatch.
        [Fact]
        public void ClientAndAdminClientCompose()
        {
            var client = GFApi.CreateClient();
            Assert.NotNull(client.Subscriptions.Greeks);
            Assert.NotNull(client.Contracts.Volatility);

            var admin = GFAdminApi.CreateAdminClient();
            Assert.NotNull(admin.Commands);
            Assert.NotNull(admin.Orders);
        }
    }
}
