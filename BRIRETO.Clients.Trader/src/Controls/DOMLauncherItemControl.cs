using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Trader.Controls
{
    /// <summary>One slot of the DOM launcher: the contract of the DOM at this launch position, and a button that opens it.</summary>
    public class DOMLauncherItemControl : UserControl
    {
        private readonly TextBox _contract = new TextBox { Width = 120 };

        public DOMLauncherItemControl(DomOptions domOptions)
        {
            DomOptions = domOptions;
            Size = new Size(250, 28);
            var label = new Label { Text = (domOptions.LaunchPosition + 1) + ".", AutoSize = true, Location = new Point(3, 6) };
            _contract.Location = new Point(28, 3);
            _contract.Text = domOptions.StartupContract;
            _contract.TextChanged += (s, e) => DomOptions.StartupContract = _contract.Text.Trim();
            var launch = new Button { Text = Resources.Localize("Launch"), Location = new Point(155, 2), Width = 80 };
            launch.Click += (s, e) => Launch();
            Controls.AddRange(new Control[] { label, _contract, launch });
        }

        public DomOptions DomOptions { get; }

        public void Clear()
        {
            _contract.Text = string.Empty;
        }

        private void Launch()
        {
            if (!string.IsNullOrEmpty(DomOptions.StartupContract))
                DOMPanel.CreatePopup(DomOptions, false, true);
        }
    }
}
