/*
 * The chart's extended order options (order flags and types, release and cancel times, stop
 * limit, trailing stop, iceberg, brackets): the DOM's options control over a copy of the chart's
 * options. True when confirmed with OK; the control writes into the given options directly.
 */
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.Dialogs
{
    internal class ExtOrderOptionsForm : OkCancelDialogBase
    {
        public static bool Execute(DomOptions options, IContract contract)
        {
            using (var form = new ExtOrderOptionsForm(options, contract))
                return form.ShowDialog() == DialogResult.OK;
        }

        private ExtOrderOptionsForm(DomOptions options, IContract contract)
        {
            Text = BRIRETO.WinForms.Classes.Resources.Localize("Extended Order Options");
            var control = new DOMOptionsControl();
            control.Initialize(null, options, contract, false);
            var scroll = new Panel { AutoScroll = true, Location = new Point(6, 6), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            scroll.Size = new Size(control.Width + SystemInformation.VerticalScrollBarWidth + 4, 460);
            scroll.Controls.Add(control);
            Controls.Add(scroll);
            ClientSize = new Size(scroll.Width + 12, scroll.Height + 45);
        }
    }
}
