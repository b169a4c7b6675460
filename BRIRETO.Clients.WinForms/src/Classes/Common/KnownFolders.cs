/*
 * Returns the current user's Downloads folder through the Windows shell known-folder API. If the
 * call throws, returns nothing, or returns a path that does not exist, it falls back to the
 * temporary folder.
 */
using System;
using System.Runtime.InteropServices;

namespace BRIRETO.Clients.WinForms.Classes.Common
{
    public static class KnownFolders
    {
        #region Interop, Ptr

        /// <summary>
        /// The known-folder identifier that GetDownloadsFolder passes to SHGetKnownFolderPath.
        /// </summary>
        public static readonly Guid Downloads = new Guid("374DE290-123F-4565-9164-39C4925E467B");

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken, out string pszPath);

        #endregion

        #region Public functions

        public static string GetDownloadsFolder()
        {
            string result = "";
            try
            {
                // The returned status code is ignored. A failed lookup is caught instead by the
                // empty-or-missing check below.
                SHGetKnownFolderPath(Downloads, 0, IntPtr.Zero, out result);
            }
            catch
            {
                result = System.IO.Path.GetTempPath();  // Every Windows user has this one
            }

            // This also covers a call that returned a path for a directory that is not there.
            if (string.IsNullOrEmpty(result) || !System.IO.Directory.Exists(result))
                result = System.IO.Path.GetTempPath(); // Every Windows user has this one

            return result;
        }

        #endregion
    }
}
