/*
 * Copies or moves a directory tree file by file, with an optional callback on each target file.
 * Each file-system step runs through SafeInvoke, so a failure is written to the Windows
 * Application event log and the walk goes on. After each logged error, the string returned by the
 * resolver set through SetDumpResolver is logged too.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace MigrationTool
{
    public static class Tools
    {
        /// <summary>
        /// The event source is named after this assembly.
        /// </summary>
        private static readonly string EventLogSource = typeof(Tools).Assembly.GetName().Name;
        /// <summary>
        /// Stays null until SetDumpResolver is called, and then no extra entry is written after an
        /// error.
        /// </summary>
        private static Func<string> _eventLogDump;

        public static void SetDumpResolver(Func<string> eventLogDump)
        {
            _eventLogDump = eventLogDump;
        }

        public static void MoveDirectory(string source, string target, Action<string> action = null)
        {
            MoveOrCopyDirectory(source, target, true, action);
        }

        public static void MoveOrCopyDirectory(string source, string target, bool move = false, Action<string> action = null)
        {
            // Both paths are made absolute so the enumerated file paths, which start with
            // sourcePath, can be mapped onto targetPath by text replacement.
            var sourcePath = Path.GetFullPath(source);
            var targetPath = Path.GetFullPath(target);

            if (!Directory.Exists(sourcePath))
            {
                return;
            }

            // Go through directory groups
            var allFiles = Directory.EnumerateFiles(sourcePath, "*", SearchOption.AllDirectories).GroupBy(s => Path.GetDirectoryName(s) ?? s);
            foreach (var dir in allFiles)
            {
                // Create directory
                var targetFolder = dir.Key.Replace(sourcePath, targetPath);
                SafeInvoke(() => Directory.CreateDirectory(targetFolder));

                // Go thru files
                foreach (var file in dir)
                {
                    var targetFile = Path.Combine(targetFolder, Path.GetFileName(file) ?? file);

                    // Remove target File
                    if (File.Exists(targetFile))
                    {
                        // File.Copy and File.Move here do not overwrite and would throw if the
                        // target exists, so it is deleted first.
                        SafeInvoke(() => File.Delete(targetFile));
                    }

                    // Copy or move file
                    SafeInvoke(() =>
                    {
                        if (move)
                        {
                            File.Move(file, targetFile);
                        }
                        else
                        {
                            File.Copy(file, targetFile);
                        }
                    });

                    // Update content
                    action?.Invoke(targetFile);
                }
            }

            // The source tree is deleted only when moving left no files behind, so files that
            // failed to move keep it in place.
            if (move && !Directory.EnumerateFiles(sourcePath, "*", SearchOption.AllDirectories).Any())
            {
                SafeInvoke(() => Directory.Delete(source, true));
            }
        }

        public static void SafeInvoke(Action action, bool logExceptions = true)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                // Every exception is caught and logged here, then the method returns normally.
                WriteEventLog($"Error: {e}", EventLogEntryType.Error);
                if (_eventLogDump != null)
                {
                    WriteEventLog(_eventLogDump(), EventLogEntryType.Information);
                }
            }
        }

        public static void WriteEventLog(string message, EventLogEntryType entryType = EventLogEntryType.Information)
        {
            try
            {
                // Creating an event source needs administrative rights; those failures and write
                // failures are swallowed, so logging never throws to the caller.
                if (!EventLog.SourceExists(EventLogSource))
                {
                    EventLog.CreateEventSource(EventLogSource, "Application");
                }
                EventLog.WriteEntry(EventLogSource, message, entryType);
            }
            catch (ArgumentException) { }
            catch (InvalidOperationException) { }
            catch (Win32Exception) { }
            catch (System.Security.SecurityException) { }
        }
    }
}
