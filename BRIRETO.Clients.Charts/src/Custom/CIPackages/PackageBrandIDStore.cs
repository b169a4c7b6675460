/*
 * Supplies the brand ID of the client package; Get uses the release path, which returns the global
 * labeling's BrandID or -1.
 */
using static LanguageExt.Prelude;

using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
    /// <summary>
    /// Contains brand id of corresponding client package.
    /// </summary>
    internal static class PackageBrandIDStore
    {
        internal static int Get() => GetRelease();

        private static int GetDebug()
        {
            return 0; // no labeling in debug
        }

        private static int GetRelease()
        {
            // Optional turns a null Global.Labeling into None, so the query below falls back to
            // -1.
            var labeling = Optional(Global.Labeling);

            return
                (from l in labeling
                    select l.BrandID
                    ).IfNone(-1);
        }
    }
}
