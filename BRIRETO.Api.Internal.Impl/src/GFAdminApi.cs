/*
 * Creates an admin client from a newly composed container, verifying every registration before
 * resolving IGFAdminClient.
 */
namespace BRIRETO.Api.Internal.Impl
{
    public static class GFAdminApi
    {
        public static IGFAdminClient CreateAdminClient()
        {
            var container = AdminApiCompositionRoot.Compose();
            container.Verify();
            return container.GetInstance<IGFAdminClient>();
        }
    }
}
