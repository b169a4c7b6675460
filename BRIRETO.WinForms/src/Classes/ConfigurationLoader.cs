/*
 * Loads the configuration into an XmlStorage by trying files in order until one loads: the primary
 * file, the secondary file, then, when saved configurations are allowed and the versioned folder
 * exists, each .xml there from the highest name down. A corrupt primary or secondary file is
 * renamed to a .bak copy with a warning box, while a corrupt versioned file is deleted. If nothing
 * loaded and saved configurations were allowed, the embedded default stream is used, and
 * afterwards versioned files sorting above the current one are removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIRETO.WinForms.Storage;
using LanguageExt;

namespace BRIRETO.WinForms.Classes
{
    public static class ConfigurationLoader
    {
        public static void Load(string primaryFile,
            string secondaryFile,
            bool trySavedConfigurations,
            XmlStorage storage,
            string versionedConfigFolder,
            string versionedConfigFile,
            Func<Stream> getDefaultXmlStream)
        {
            var shouldTrySavedConfigurations = trySavedConfigurations;
            string loadedFilePath = null;

            // ToList enumerates all candidates, including the directory listing, before any file
            // is renamed or deleted in the loop.
            foreach (var candidateFile in GetCandidateFiles(primaryFile,
                secondaryFile,
                Prelude.Optional(versionedConfigFolder).Where(_ => shouldTrySavedConfigurations)).ToList())
            {
                try
                {
                    storage.Load(candidateFile);
                    loadedFilePath = candidateFile;
                    break;
                }
                catch
                {
                    // Only the two user files are kept as backups and reported; versioned
                    // candidates are deleted without a message.
                    if (candidateFile == primaryFile || candidateFile == secondaryFile)
                    {
                        // user config file is corrupted
                        string message = Resources.Localize("Warning! User configuration file is corrupted.");
                        string caption = Resources.Localize("Configuration load failed");

                        // Example: config.xml becomes config.xml.bak, replacing any earlier backup
                        // of that name.
                        String fileToDelete = candidateFile + ".bak";
                        try
                        {
                            // delete previous backup if exists
                            if (File.Exists(fileToDelete))
                                File.Delete(fileToDelete);

                            // rename the file
                            File.Move(candidateFile, fileToDelete);
                            message +=
                                Resources.Localize(
                                    "\rCorrupted configuration file name was changed to {0}",
                                    Path.GetFileName(fileToDelete));
                        }
                        catch
                        {
                            // Reached when deleting the old backup or moving the file fails; the
                            // corrupt file then stays in place.
                            message = Resources.Localize("Can't access configuration file.\r") +
                                Resources.Localize(
                                    "Please ask your system administrator to check the permissions to file/folder.");

                            caption = Resources.Localize("Configuration access failed");
                        }

                        System.Windows.Forms.MessageBox.Show(
                            UIGlobal.MainForm,
                            message,
                            caption,
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                    else
                    {
                        // delete the candidate file
                        SafeDelete(candidateFile);
                    }
                }
            }

            // fall back to the embedded default configuration
            if (loadedFilePath == null && shouldTrySavedConfigurations)
            {
                // When saved configurations are off and both user files fail, no fallback happens
                // and loadedFilePath stays null in the log line.
                try
                {
                    storage.Load(getDefaultXmlStream);
                    loadedFilePath = "embedded resource";
                }
                catch (Exception e)
                {
                    // A broken embedded default stops the load and reaches the caller with the
                    // original error as inner exception.
                    throw new Exception("Could not load embedded default configuration resource file: ", e);
                }
            }

            BRIRETO.Domain.Common.Logging.Log.WriteLine(BRIRETO.Domain.Common.Logging.Severity.Error, $"Successfully loaded configuration: {loadedFilePath}");

            // Runs whichever source was loaded, even when saved configurations were not tried.
            DeleteHigherConfigs(versionedConfigFolder, versionedConfigFile);
        }

        public static void DeleteHigherConfigs(string versionedConfigFolder, string versionedConfigFile)
        {
            // A missing folder, or a null path, means there is nothing to delete.
            if (!Directory.Exists(versionedConfigFolder))
                return;

            // delete higher version configurations
            var allFiles = new List<string>(Directory.GetFiles(versionedConfigFolder, "*.xml"));
            // Comparison is culture-sensitive text on the full paths from GetFiles, not numeric:
            // with current ...\v2.xml, ...\v3.xml is removed but ...\v10.xml is kept.
            var higherVersionedFiles = allFiles.Where(f => f.CompareTo(versionedConfigFile) > 0);

            foreach (var file in higherVersionedFiles)
            {
                SafeDelete(file);
            }
        }

        /// <summary>
        /// Deletion failures are only logged, so cleanup never aborts the load.
        /// </summary>
        private static void SafeDelete(string file)
        {
            try
            {
                File.Delete(file);
            }
            catch
            {
                BRIRETO.Domain.Common.Logging.Log.WriteLine(BRIRETO.Domain.Common.Logging.Severity.Error, $"File could not be deleted: {file}");
            }
        }

        private static IEnumerable<string> GetCandidateFiles(
            string filename,
            string alternativeFileName,
            Option<string> versionedConfigFolder)
        {
            yield return filename;
            yield return alternativeFileName;

            // The Option is empty when saved configurations are off, so only the two user files
            // are yielded.
            foreach (var folder in versionedConfigFolder.Where(Directory.Exists))
            {
                foreach (var file in Directory.GetFiles(folder, "*.xml").OrderByDescending(x => x))
                {
                    yield return file;
                }
            }
        }
    }
}
