/*
 * Lists the names of MailSettings.Groups, refilling the items on every drop-down so later changes
 * to the groups appear; MailSettings has to be set before the list is opened.
 */
using System;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes.Mail;

namespace BRIRETO.WinForms.Controls
{
    public class EmailSelector : ComboBox
    {
        MailSettings _mailSettings;

        public MailSettings MailSettings
        {
            get { return _mailSettings; }
            set { _mailSettings = value; }
        }

        protected override void OnDropDown(EventArgs e)
        {
            LoadEmails();
            base.OnDropDown(e);
        }

        void LoadEmails()
        {
            Items.Clear();
            foreach (var mg in MailSettings.Groups)
            {
                Items.Add(mg.Name);
            }
        }
    }
}
