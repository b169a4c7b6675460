/*
 * Edits what the indicator store shows of a package before it is deployed: name, notes, web page,
 * contact e-mail, subscription fee and term, trial days and whether it is public. Execute returns
 * true when confirmed (the package then holds the entered values).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.Custom.Dialogs
{
    internal class DeployPackageForm : DialogBase
    {
        private readonly TextBox _name = new TextBox(), _notes = new TextBox(), _url = new TextBox(), _email = new TextBox();
        private readonly NumericUpDown _fee = new NumericUpDown { DecimalPlaces = 2, Maximum = 100000 };
        private readonly NumericUpDown _trial = new NumericUpDown { Maximum = 365 };
        private readonly ComboBox _term = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Enum.GetValues(typeof(SubscriptionTerm)) };
        private readonly CheckBox _public = new CheckBox { Text = Resources.Localize("Public") };

        private DeployPackageForm(bool readOnly)
        {
            Text = Resources.Localize("Deploy Package");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(400, 290);
            int y = 12;
            void Row(string label, Control control)
            {
                Controls.Add(new Label { Text = Resources.Localize(label), Location = new Point(12, y + 3), Size = new Size(120, 20) });
                control.Location = new Point(140, y);
                control.Width = 248;
                control.Enabled = !readOnly;
                Controls.Add(control);
                y += 30;
            }
            Row("Name", _name);
            Row("Notes", _notes);
            Row("Web page", _url);
            Row("Contact e-mail", _email);
            Row("Subscription fee", _fee);
            Row("Term", _term);
            Row("Trial days", _trial);
            Row(string.Empty, _public);
            var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Location = new Point(232, y + 6), Width = 75 };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(313, y + 6), Width = 75 };
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public static bool Execute(Package package, bool readOnly)
        {
            using (var form = new DeployPackageForm(readOnly))
            {
                form._name.Text = package.Name;
                form._notes.Text = package.Notes;
                form._url.Text = package.URL;
                form._email.Text = package.ContactEmail;
                form._fee.Value = (decimal)Math.Max(0, Math.Min(100000, package.SubscriptionFee));
                form._trial.Value = Math.Max(0, Math.Min(365, package.TrialPeriod));
                form._public.Checked = package.Public;
                form.Load += (s, e) => form._term.SelectedItem = package.Term;
                if (form.ShowDialog() != DialogResult.OK || readOnly || string.IsNullOrWhiteSpace(form._name.Text))
                    return false;
                package.Name = form._name.Text.Trim();
                package.Notes = form._notes.Text;
                package.URL = form._url.Text;
                package.ContactEmail = form._email.Text;
                package.SubscriptionFee = (double)form._fee.Value;
                package.Term = (SubscriptionTerm)form._term.SelectedItem;
                package.TrialPeriod = (int)form._trial.Value;
                package.Public = form._public.Checked;
                return true;
            }
        }
    }
}
