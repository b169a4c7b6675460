/*
 * Works out the per-user folder paths an application stores its data in, always ending with a
 * backslash. InitializeProfileFolders sets the company, title and type subpath. Until it is
 * called, both properties fall back to the executable's folder, so it has to run before any code
 * reads them.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Classes
{
    public class FolderInfo
    {
        /// <summary>
        /// Empty means not initialized; GetFolderPath then chooses the executable's folder instead
        /// of a special folder.
        /// </summary>
        static string _appFolderPart = string.Empty;

        /// <summary>
        /// Returns the current (User context) users "Application Data" folder, ending with a "\".
        /// </summary>
        public static string AppDataFolder
        {
            get { return GetFolderPath(Environment.SpecialFolder.ApplicationData); }
        }

        /// <summary>
        /// Returns the current (User context) users "Local Application Data" folder, ending with a "\".
        /// </summary>
        public static string AppLocalDataFolder
        {
            get { return GetFolderPath(Environment.SpecialFolder.LocalApplicationData); }
        }

        /// <summary>
        /// Call this method before anything else in the initialization chain, prefferably as the first line of the constructor on the main application window.
        /// </summary>
        /// <param name="appTitle">The Application Title.</param>
        /// <param name="appType">The Application Type, without the spaces. Example: "TimeTable"</param>
        /// <param name="companyName">The company name.</param>
        public static void InitializeProfileFolders(string appTitle, string appType, string companyName)
        {
            if (appTitle == null) { throw new ArgumentNullException("appTitle"); }
            if (appType == null) { throw new ArgumentNullException("appType"); }
            if (companyName == null) { throw new ArgumentNullException("companyName"); }

            // For example, companyName "Co", appTitle "Time Table" and appType "TimeTable" give
            // "Co\Time Table\TimeTable\", which is appended to the special folder. Any non-null
            // input, even empty strings, makes this part non-empty.
            _appFolderPart = companyName + "\\" + appTitle + "\\" + appType + "\\";
        }
        static private string GetFolderPath(Environment.SpecialFolder specialFolder)
        {
            if (string.IsNullOrEmpty(_appFolderPart))
            {
                return Path.GetDirectoryName(Application.ExecutablePath) + "\\";
            }
            return Environment.GetFolderPath(specialFolder) + "\\" + _appFolderPart;
        }
    }
}
