/*
 * Tells the user that custom indicators were found in the old "My Custom Indicators" folder and
 * points at the migration notes; OK acknowledges it (the prompt is not shown again), Cancel asks
 * again next time.
 */
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Custom.Migration
{
    internal class MigrationPromptDialog : Form
    {
        public MigrationPromptDialog()
        {
            Text = Resources.Localize("Custom Indicators");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(420, 130);

            var message = new Label
            {
                Text = Resources.Localize("Custom indicators were found in the old 'My Custom Indicators' folder. They have to be moved to the custom indicator library to be used."),
                Location = new Point(12, 12),
                Size = new Size(396, 48)
            };
            var notes = new LinkLabel { Text = Resources.Localize("Migration notes"), Location = new Point(12, 64), AutoSize = true };
            notes.LinkClicked += (s, e) => ShowMigrationNotes.Show();
            var ok = new Button { Text = Resources.Localize("Don't show again"), DialogResult = DialogResult.OK, Location = new Point(172, 94), Size = new Size(140, 26) };
            var later = new Button { Text = Resources.Localize("Later"), DialogResult = DialogResult.Cancel, Location = new Point(318, 94), Size = new Size(90, 26) };
            Controls.AddRange(new Control[] { message, notes, ok, later });
            AcceptButton = ok;
            CancelButton = later;
        }
    }
}
