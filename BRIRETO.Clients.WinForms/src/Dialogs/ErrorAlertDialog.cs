using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    /// <summary>
    /// Tells the user about an unhandled error with its details; "Continue" goes on (OK), "Quit" ends the
    /// application (Abort).
    /// </summary>
    public class ErrorAlertDialog : DialogBase
    {
        private readonly TextBox tbDetails = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };

        public ErrorAlertDialog(Exception e)
        {
            Text = UIGlobal.Labeling?.AppTitle ?? Application.ProductName;
            ClientSize = new Size(560, 340);
            MinimumSize = new Size(360, 240);
            StoreParameters = false;
            var lbMessage = new Label
            {
                Dock = DockStyle.Top, Height = 48, Padding = new Padding(8),
                Text = Resources.Localize("An unexpected error occurred: {0}", e.Message)
            };
            tbDetails.Text = CreateErrorText(e);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            var btnQuit = new Button { Text = Resources.Localize("Quit"), DialogResult = DialogResult.Abort };
            var btnContinue = new Button { Text = Resources.Localize("Continue"), DialogResult = DialogResult.OK };
            var btnCopy = new Button { Text = Resources.Localize("Copy"), AutoSize = true };
            btnCopy.Click += (s, a) => Clipboard.SetText(tbDetails.Text);
            buttons.Controls.AddRange(new Control[] { btnQuit, btnContinue, btnCopy });
            Controls.Add(tbDetails);
            Controls.Add(buttons);
            Controls.Add(lbMessage);
            AcceptButton = btnContinue;
            CancelButton = btnContinue;
        }

        public static DialogResult ShowError(Exception e)
        {
            using (var dlg = new ErrorAlertDialog(e))
                return dlg.ShowDialog();
        }

        /// <summary> The error report: application, version, system, time and the exception chain </summary>
        public static string CreateErrorText(Exception e)
        {
            var asm = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var sb = new StringBuilder();
            sb.AppendLine($"{UIGlobal.Labeling?.AppTitle} {asm.GetName().Version}");
            sb.AppendLine($"OS: {Environment.OSVersion}, CLR: {Environment.Version}");
            sb.AppendLine($"Time: {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
            sb.AppendLine();
            sb.Append(e);
            return sb.ToString();
        }
    }
}
