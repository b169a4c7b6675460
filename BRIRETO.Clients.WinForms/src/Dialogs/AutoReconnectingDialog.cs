using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    /// <summary>
    /// Shown while the lost connection is being restored: counts the attempts; Cancel stops reconnecting.
    /// </summary>
    public class AutoReconnectingDialog : DialogBase
    {
        private readonly Label lbMessage = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private Action _cancelAction;
        private int _attempt;

        public AutoReconnectingDialog()
        {
            Text = UIGlobal.Labeling?.AppTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ControlBox = false;
            ClientSize = new Size(320, 100);
            StoreParameters = false;
            var btCancel = new Button { Text = Resources.Localize("Cancel"), Anchor = AnchorStyles.Bottom, Location = new Point(122, 68) };
            btCancel.Click += (s, e) => _cancelAction?.Invoke();
            Controls.Add(btCancel);
            Controls.Add(lbMessage);
            UpdateMessage();
        }

        public void Init(Action cancelAction)
        {
            _cancelAction = cancelAction;
        }

        public void IncAttempt()
        {
            _attempt++;
            UpdateMessage();
        }

        private void UpdateMessage()
        {
            lbMessage.Text = Resources.Localize("Connection lost. Reconnecting...") +
                             (_attempt > 0 ? Environment.NewLine + Resources.Localize("Attempt {0}", _attempt) : "");
        }
    }
}
