/*
 * Opens the crosshair cursor stored as an embedded resource beside this type. The optional result
 * is unwrapped without any check.
 */
using System.IO;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.Charts.Utils
{
    internal static class ManifestResourceHelper
    {
        public static Stream Crosshair
        {
            get { return GetStream("crosshair.cur"); }
        }

        static Stream GetStream(string resourceName)
        {
            return BRIRETO.Assemblies.ManifestResourceHelper.GetStream(typeof (ManifestResourceHelper), resourceName).ValueUnsafe();
        }
    }
}
