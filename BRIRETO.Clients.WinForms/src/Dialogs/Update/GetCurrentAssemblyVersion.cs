/*
 * Reports the running program's version string from the entry assembly's metadata.
 */
using System.Reflection;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public static class GetCurrentAssemblyVersion
    {
        public static string Get()
        {
            // Reads the launched executable rather than the assembly holding this class.
            return Assembly.GetEntryAssembly().GetName().Version.ToString();
        }
    }
}
