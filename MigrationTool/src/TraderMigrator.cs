/*
 * Migrates one user's per-installation data from a source product folder to a target folder, each
 * named by a "Company\Title" string. The constructor builds data and Documents paths from that
 * string and, for the target only, a branch name from its extra argument. MigrateTo copies that
 * branch onto the source and then runs five steps, each wrapped in Tools.SafeInvoke: delete the
 * source registry key, move the local and roaming branch folders, remove the moved local xsi
 * folder, and move or copy Documents. Every XML file passed to the move callback has the source
 * Documents path rewritten to the target's.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace MigrationTool
{
    internal sealed class TraderMigrator
    {
        /// <summary>
        /// Set only when the constructor finishes without a caught exception; MigrateTo requires it
        /// on both instances.
        /// </summary>
        public bool IsValid { get; }
        public string Branch { get; private set; } = "";
        public string Title { get; }
        public string CompanyName { get; }
        public string DataPath { get; }
        public string DocumentPath { get; }
        public string LocalDataPath { get; }
        public string RoamingDataPath { get; }

        /// <summary>
        /// Splits on backslashes and ignores any parts after the second, so "Acme\Trader" gives
        /// CompanyName "Acme", Title "Trader" and DataPath "Acme\Trader". With fewer than two
        /// parts, every path stays null and IsValid stays false.
        /// </summary>
        public TraderMigrator(string companyAndTitle, string fullNameAndBranch = null)
        {

            var parts = companyAndTitle?.Split('\\');
            if (parts != null && 2 <= parts.Length)
            {
                try
                {
                    Title = parts[1];
                    CompanyName = parts[0];
                    DataPath = Path.Combine(CompanyName, Title);
                    DocumentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Title);
                    LocalDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    RoamingDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                    if (!string.IsNullOrEmpty(fullNameAndBranch))
                    {
                        // An empty Title, as from the input "Acme\", makes string.Replace throw
                        // ArgumentException. That exception is caught below and leaves IsValid
                        // false.
                        var branch = fullNameAndBranch.Replace(Title, "").Trim();
                        if (!string.IsNullOrEmpty(branch))
                        {
                            // For example, "Trader 5" strips to "5", which starts with a digit and
                            // becomes "Prod 5". "Trader Developer" stays "Developer" until the
                            // next line turns it into "API".
                            Branch = char.IsDigit(branch[0]) ? $"Prod {branch}" : branch;
                        }
                        Branch = Regex.Replace(Branch, "Developer", "API", RegexOptions.IgnoreCase);
                    }
                    IsValid = true;
                }
                catch (ArgumentException) { }
                catch (IndexOutOfRangeException) { }
                catch (PlatformNotSupportedException) { }
            }
        }

        public bool MigrateTo(TraderMigrator target)
        {
            if (IsValid && target.IsValid)
            {
                // The source's own Branch is never derived, so every later step finds registry
                // keys and folders by the target's branch name.
                Branch = target.Branch;
                Tools.SetDumpResolver(() => GetDump(target));

                Tools.SafeInvoke(() => { CleanupRegistry(); });
                Tools.SafeInvoke(() => { MoveData(LocalDataPath, target); });
                // Runs after the local move, so it deletes the xsi folder inside the target branch
                // folder that was just moved; roaming data gets no such cleanup.
                Tools.SafeInvoke(() => { CleanupXsi(LocalDataPath, target); });
                Tools.SafeInvoke(() => { MoveData(RoamingDataPath, target); });
                Tools.SafeInvoke(() => { MoveDocumentsData(target); });

                return true;
            }

            Tools.WriteEventLog("Invalid megration parameters", EventLogEntryType.Error);
            Tools.WriteEventLog(GetDump(target));
            return false;
        }

        private string GetDump(TraderMigrator target) => $"{Dump()}\r\n{target.Dump()}";

        private void CleanupRegistry()
        {
            var view = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
            using (var local = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, view))
            using (var source = local.OpenSubKey($@"Software\TORLAFEN\{Branch}", true))
            {
                source?.DeleteSubKey(Title, throwOnMissingSubKey: false);
            }
        }

        private void MoveData(string path, TraderMigrator target)
        {
            var source = new DirectoryInfo(Path.Combine(path, DataPath));
            if (!source.Exists)
            {
                return;
            }

            // The match ignores case. With an empty Branch no folder matches, and only the
            // empty-folder cleanup below runs.
            var branchDir = source.EnumerateDirectories().FirstOrDefault(d => IsSameName(d.Name, Branch));
            if (branchDir != null && branchDir.Exists)
            {
                var targetPath = Path.Combine(path, target.DataPath, Branch);
                Tools.MoveDirectory(branchDir.FullName, targetPath, (p) => ReplaceText(p, target));
                // branchDir.Parent is the source Title folder and source.Parent is its company
                // folder; they are removed bottom-up, each only once it is empty.
                DeleteFolderIfEmpty(branchDir.Parent);
            }
            DeleteFolderIfEmpty(source.Parent);
        }

        private static void DeleteFolderIfEmpty(DirectoryInfo info)
        {
            if (info != null && !info.EnumerateFileSystemInfos().Any())
            {
                info.Delete(true);
            }
        }

        private void CleanupXsi(string path, TraderMigrator target)
        {
            var xsiPath = Path.Combine(path, target.DataPath, Branch, "xsi");
            if (Directory.Exists(xsiPath))
            {
                Directory.Delete(xsiPath, true);
            }
        }

        private void MoveDocumentsData(TraderMigrator target)
        {
            // Move if is only version
            var isOnlyVersion = !HasOtherVersions() && !HasOtherVersions(RegistryHive.CurrentUser);
            Tools.MoveOrCopyDirectory(DocumentPath, target.DocumentPath, isOnlyVersion);
        }

        /// <summary>
        /// Prefix match that ignores case, so an entry named "Trader 2" counts for Title "Trader";
        /// a missing Uninstall key yields false.
        /// </summary>
        private bool HasOtherVersions(RegistryHive hive = RegistryHive.LocalMachine)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32))
            using (var uninstallKey = baseKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", false))
            {
                return uninstallKey?.GetSubKeyNames().Any(n => n.StartsWith(Title, StringComparison.OrdinalIgnoreCase)) == true;
            }
        }

        private void ReplaceText(string path, TraderMigrator target)
        {
            // Only .xml files, with the extension compared in lower case, are rewritten. The whole
            // file is read, every case-insensitive occurrence of the source Documents path becomes
            // the target's, and the file is written back.
            if (Path.GetExtension(path)?.ToLower() != ".xml")
            {
                return;
            }
            Tools.SafeInvoke(() =>
            {
                var text = File.ReadAllText(path);
                text = Regex.Replace(text, Regex.Escape(DocumentPath), target.DocumentPath, RegexOptions.IgnoreCase);
                File.WriteAllText(path, text);
            });
        }

        private static bool IsSameName(string name, string otherName) => name.Equals(otherName, StringComparison.OrdinalIgnoreCase);

        public override string ToString() => $"IsValid: '{IsValid}'; Title: '{Title}'; CompanyName: '{CompanyName}'; Branch: '{Branch}'";

        /// <summary>
        /// Diagnostic text for the event log, written on invalid parameters and supplied through
        /// the dump resolver set in MigrateTo.
        /// </summary>
        internal string Dump()
        {
            var sb = new StringBuilder();
            sb.AppendLine(ToString());
            sb.AppendLine($"DataPath: '{DataPath}'");
            sb.AppendLine($"DocumentPath: '{DocumentPath}'");
            sb.AppendLine($"LocalDataPath: '{LocalDataPath}'");
            sb.AppendLine($"RoamingDataPath: '{RoamingDataPath}'");
            return sb.ToString();
        }
    }
}
