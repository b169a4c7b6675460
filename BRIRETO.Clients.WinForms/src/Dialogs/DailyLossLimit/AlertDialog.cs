/*
 * Edits a daily loss alert in place. The constructor loads the alert's flags, sound path, e-mail
 * and repeat count into the controls, and closing the dialog by any route writes them all back to
 * the same object.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    public partial class AlertDialog : DialogBase
    {
        private readonly DailyLossAlert _alert;
		
		public AlertDialog(DailyLossAlert alert)
        {
            InitializeComponent();
			_alert = alert;
			chbSound.Checked = alert.EnabledSound;
			chbEmail.Checked = alert.EnabledEmail;
			chbAlert.Checked = alert.EnabledAlert;
			cbSound.Text = alert.SoundPath;
			cbEmail.MailSettings = DailyLossManager.Instance.MailSettings;
			cbEmail.Text = alert.Email;
			// The count must lie within the control's range, whose minimum is 1, or this
			// assignment throws.
			edAlertOccurrences.Value = alert.AlertOccurrences;
		}
		
		public static void EditAlert(DailyLossAlert alert)
		{
			using (AlertDialog alertDialog = new AlertDialog(alert))
				alertDialog.ShowDialog();
		}
		
        protected override void OnClosing(CancelEventArgs e)
        {
			_alert.EnabledSound = chbSound.Checked;
			_alert.EnabledEmail = chbEmail.Checked;
			_alert.EnabledAlert = chbAlert.Checked;
			_alert.SoundPath = cbSound.Text;
			_alert.Email = cbEmail.Text;
			_alert.AlertOccurrences = (int)edAlertOccurrences.Value;
            base.OnClosing(e);
        }
		
		private void btnEmailEdit_Click(object sender, EventArgs e)
		{
			MailSettingsForm.Edit(cbEmail.MailSettings);
		}
		
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			if (openFile.ShowDialog() == DialogResult.OK)
			{
				FillSoundFiles();
				cbSound.Text = openFile.FileName;
			}
		}
		
		/// <summary>
		/// Rebuilds the sound list as the two placeholder entries plus every .wav file in the
		/// folder of the last chosen file. If that folder cannot be read, only the placeholders
		/// remain.
		/// </summary>
		private void FillSoundFiles()
		{
			cbSound.Items.Clear();
			cbSound.Items.Add("<default>");
			cbSound.Items.Add("<none>");
			if (!string.IsNullOrEmpty(openFile.FileName))
			{
				try
				{
					foreach (string wavFile in Directory.GetFiles(Path.GetDirectoryName(openFile.FileName), "*.wav"))
						cbSound.Items.Add(wavFile);
				}
				catch
				{
				}
			}
		}
		
		private void btnPlay_Click(object sender, EventArgs e)
		{
			if (!IsSoundFileValid())
			{
                MessageBox.Show(Resources.Localize("File {0} does not exist", cbSound.Text));
				return;
			}
			Sound.Play(cbSound.Text);
		}
		
		private bool IsSoundFileValid()
		{
			// Placeholder entries pass without a file check and are handed to Sound.Play
			// unchanged.
			return cbSound.Text == "<default>" || cbSound.Text == "<none>" || File.Exists(cbSound.Text);
		}
    }
}
