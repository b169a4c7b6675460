/*
 * Shows a one-time migration prompt on the first application idle after Register. The prompt
 * appears only if the profile has not acknowledged it and a "My Custom Indicators" folder beside
 * the library path holds files. Only an OK result records the acknowledgement, so any other answer
 * lets the prompt appear again on a later check.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.Custom.Migration {
    internal class CustomIndicatorsMigration : ICustomIndicatorsMigration {
        private readonly IGetLibraryPath _getLibraryPath;

        public CustomIndicatorsMigration(IGetLibraryPath getLibraryPath) {
            _getLibraryPath = getLibraryPath;
        }

        public void Register() {
            Application.Idle += Application_Idle;
        }

        private void Application_Idle(object sender, EventArgs e) {
            // The handler removes itself first, so the check runs on a single idle event only.
            Application.Idle -= Application_Idle;
            CheckAndPrompt();
        }

        public void CheckAndPrompt() {
            if (ProfileStorage.Instance.HasMigrationAcknowledged) {
                return;
            }

            string path = Path.Combine(_getLibraryPath.Get(), @"..\My Custom Indicators");

            // Only top-level files count, and subfolders are ignored.
            if (Directory.Exists(path) && Directory.EnumerateFiles(path).Any()) {
                using (var dialog = new MigrationPromptDialog()) {
                    if (dialog.ShowDialog() == DialogResult.OK) {
                        ProfileStorage.Instance.HasMigrationAcknowledged = true;
                    }
                }
            }
        }
    }
}
