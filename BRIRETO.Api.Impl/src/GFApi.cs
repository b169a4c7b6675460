/*
 * Entry point that builds a client. The static constructor installs the embedded-assembly resolver
 * before any client is created, then each CreateClient call composes and verifies a new container.
 */
using BRIRETO.Api.Impl.Config;

namespace BRIRETO.Api.Impl
{
	public static class GFApi
	{
		static GFApi()
		{
			AssemblyResolver.Initialize();
		}

		public static ITalriTia CreateClient()
		{
			var container = ApiCompositionRoot.Compose();
			container.Verify();
			return container.GetInstance<ITalriTia>();
		}
	}
}
