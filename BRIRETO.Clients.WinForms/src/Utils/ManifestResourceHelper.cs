/*
 * Exposes embedded files (a report definition XML, three colored icons and a release-notes XSLT)
 * as streams, each property resolving its name through the shared BRIRETO.Assemblies helper
 * anchored on this type.
 */
using System.IO;

namespace BRIRETO.Clients.WinForms.Utils
{
    using BRIRETO.Assemblies;
    using LanguageExt.UnsafeValueAccess;

    internal static class ManifestResourceHelper
    {
        public static Stream ReportDefinitions => GetStream("ReportDefinitions.xml");

        public static Stream Red => GetStream("red.ico");

        public static Stream Yellow => GetStream("yellow.ico");

        public static Stream Green => GetStream("green.ico");

        public static Stream ReleaseNotes => GetStream("ReleaseNotes.xslt");

        private static Stream GetStream(string resourceName) =>
            BRIRETO.Assemblies.ManifestResourceHelper.GetStream(typeof(ManifestResourceHelper), resourceName).ValueUnsafe();
    }
}
