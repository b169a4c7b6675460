/*
 * Hooks the application domain's assembly resolution so that a dependency that fails to load
 * normally is read from a resource embedded in this assembly and loaded from its bytes.
 */
using System;
using System.Reflection;

namespace BRIRETO.Api.Impl
{
	internal static class AssemblyResolver
	{
		private static bool _initialized = false;
		public static void Initialize()
		{
			// Repeated calls return here, so only one resolve handler is attached. The flag is set
			// only after the handler is in place.
			if (_initialized) return;

			AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
			{
				var resourceName = $"{Assembly.GetExecutingAssembly().GetName().Name}.Resources.{new AssemblyName(e.Name).Name}.dll";

				using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
				{
					if (stream == null)
						return null;
					var block = new byte[stream.Length];
					stream.Read(block, 0, block.Length);
					return Assembly.Load(block);
				}
			};

			_initialized = true;
		}
	}
}
