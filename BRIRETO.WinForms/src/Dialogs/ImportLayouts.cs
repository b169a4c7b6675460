using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary>
    /// Offers the configurations of the company's other applications and versions (their folders
    /// beside this one's) and loads the chosen one.
    /// </summary>
    public class ImportLayouts : DialogBase
    {
        private readonly ListBox _files = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        private ImportLayouts(IEnumerable<string> files)
        {
            Text = Resources.Localize("Import Configuration from Other Versions");
            ClientSize = new Size(520, 260);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = Resources.Localize("Import"), DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            _files.Items.AddRange(files.Cast<object>().ToArray());
            if (_files.Items.Count > 0)
                _files.SelectedIndex = 0;
            _files.DoubleClick += (s, e) => { if (_files.SelectedItem != null) DialogResult = DialogResult.OK; };
            Controls.Add(_files);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary> Configuration files of the other installations, newest first </summary>
        public static IEnumerable<string> FindConfigurations()
        {
            var own = FolderInfo.AppDataFolder.TrimEnd('\\', '/');
            var company = Path.GetDirectoryName(Path.GetDirectoryName(own));
            if (string.IsNullOrEmpty(company) || !Directory.Exists(company))
                return Enumerable.Empty<string>();
            try
            {
                return Directory.GetDirectories(company)
                    .SelectMany(Directory.GetDirectories)
                    .Where(dir => !string.Equals(Path.GetFullPath(dir).TrimEnd('\\', '/'), Path.GetFullPath(own), StringComparison.OrdinalIgnoreCase))
                    .SelectMany(dir => Directory.GetFiles(dir, "*.xml"))
                    .OrderByDescending(File.GetLastWriteTimeUtc)
                    .ToList();
            }
            catch (IOException)
            {
                return Enumerable.Empty<string>();
            }
            catch (UnauthorizedAccessException)
            {
                return Enumerable.Empty<string>();
            }
        }

        public static bool IsNeedShowImportLayouts() => FindConfigurations().Any();

        public static void ShowImportLayouts(Action<string> loadConfiguration)
        {
            var files = FindConfigurations().ToList();
            if (files.Count == 0)
            {
                Messages.MessageDialog.AlertLocalized(LastActiveForm, "No other versions of the application were found");
                return;
            }
            using (var dialog = new ImportLayouts(files))
            {
                if (dialog.ShowDialog() == DialogResult.OK && dialog._files.SelectedItem is string file)
                    loadConfiguration(file);
            }
        }
    }
}
