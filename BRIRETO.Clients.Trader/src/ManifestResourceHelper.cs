using System.IO;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.Trader
{
    /// <summary>The Trader's embedded files: the default configuration with its workspace layout.</summary>
    internal static class ManifestResourceHelper
    {
        public static Stream DefaultXml => GetStream("DefaultLayout.xml");

        private static Stream GetStream(string resourceName) =>
            BRIRETO.Assemblies.ManifestResourceHelper.GetStream(typeof(ManifestResourceHelper), resourceName).ValueUnsafe();
    }
}
