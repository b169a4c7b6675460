/*
 * Reports the .NET Framework and operating system versions as strings. Each public property wraps
 * its lookup in a catch-all, so any registry, parsing or null failure yields "Unknown" instead of
 * an exception.
 */
using Microsoft.Win32;
using System;
using System.Linq;

namespace BRIRETO.Api.Impl.Utils
{
    internal class SystemInfo
    {
        public static string FrameworkVersion
        {
            get
            {
                try
                {
                    return GetHighestVersion();
                }
                catch
                {
                    return "Unknown";
                }
            }
        }

        public static string OSVersion
        {
            get
            {
                try
                {
                    return GetOSVersion();
                }
                catch
                {
                    return "Unknown";
                }
            }
        }

        /// <summary>
        /// Scans the installed components in the local machine registry for entries whose default
        /// value mentions ".NET Framework". It parses their comma-separated Version values and
        /// keeps the highest one, so "4,8,3761,0" becomes "4.8.3761.0".
        /// </summary>
        private static string GetHighestVersion()
        {
            using (RegistryKey bdp = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Active Setup\Installed Components"))
            {
            string[] sdp = bdp.GetSubKeyNames();
            int[] vers = null;

            foreach (string key in sdp)
            {
                using (RegistryKey datakey = bdp.OpenSubKey(key))
                {
                string name = (string)datakey.GetValue(null);
                if (name == null || name.IndexOf(".NET Framework") < 0)
                    continue;
                string v = (string)datakey.GetValue(@"Version");
                if (String.IsNullOrEmpty(v))
                    continue;
                // A non-numeric part makes int.Parse throw, which aborts the whole scan and
                // surfaces as "Unknown". Versions with fewer than four parts are skipped.
                var subKeys = Array.ConvertAll(v.Split(','), int.Parse);
                if (subKeys.Length < 4)
                    continue;
                if (vers == null)
                {
                        vers = subKeys;
                        continue;
                }
                if (!IsNewVersionHigher(subKeys, vers))
                    continue;
                vers = subKeys;
                }
            }

            // When no entry qualified, vers is still null and Select throws, and the caller turns
            // that into "Unknown" as well.
            return String.Join(".",vers.Select(i => i.ToString()));
            }
        }

        private static string GetOSVersion()
        {
            string osVersionPack;
            try
            {
                // Shortens "Service Pack 1" to "SP1". When there is no service pack, the result
                // ends with the version and a trailing space.
                osVersionPack =  Environment.OSVersion.ServicePack.Replace("Service Pack ", "SP");
            }
            catch
            {
                osVersionPack =  Environment.OSVersion.ServicePack;
            }
            return String.Format("{0} {1}", Environment.OSVersion.Version, osVersionPack);
        }

        /// <summary>
        /// Compares part by part, and the first differing part decides: 4,8,0,0 beats 4,7,9,9. When
        /// all the shared parts are equal, the longer array counts as higher.
        /// </summary>
        private static bool IsNewVersionHigher(int[] newVersion, int[] current)
        {
            for (int i = 0; i < newVersion.Length && i < current.Length; i++)
            {
                if (newVersion[i] != current[i])
                    return newVersion[i] > current[i];
            }
            return newVersion.Length > current.Length;
        }
    }
}
