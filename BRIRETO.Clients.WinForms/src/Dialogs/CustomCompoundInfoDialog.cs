/*
 * Shows a strategy's description followed by the rules disclaimer in a read-only rich text box.
 * ShowDialog splices both into the box's RTF, turns anchor tags into links, centres the text and
 * opens the dialog modally. When the dialog appears, OnShown resizes it to fit the content. The
 * link handlers open a clicked link and show its target as the tooltip.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.WinForms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using System.Text;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public partial class CustomCompoundInfoDialog : DialogBase
    {
        public CustomCompoundInfoDialog()
        {
            InitializeComponent();
        }

        public static void ShowDialog(Domain.Strategies.IStrategyPolicy strategy)
        {
            string name = CustomCompoundOrderPanel.GetStrategyFullName(strategy);
            string description = strategy.Description ?? name;

            using (var form = new CustomCompoundInfoDialog())
            {
                // Set text with potential HTML AHrefs
                var rtb = form.rtbInfo;
                rtb.BeginUpdate();
                try
                {
                    var sb = new StringBuilder(description);
                    // This is the RTF control word for a line break, which works because the text
                    // is spliced into the RTF rather than set as plain text.
                    sb.Append(@"\line\line");
                    sb.Append(StrategyInfoResources.RulesDisclaimer);

                    rtb.Text = "[INFO]";
                    // Replacing a placeholder inside the generated RTF keeps the box's RTF header.
                    // Any RTF control words in the description or the disclaimer are interpreted
                    // rather than shown.
                    rtb.Rtf = rtb.Rtf.Replace("[INFO]", sb.ToString());
                    rtb.ReplaceAHrefTags();
                    rtb.SelectAll();
                    rtb.SelectionAlignment = TextAlign.Center;
                    // Collapsing the selection to the start keeps the centred text from appearing
                    // selected.
                    rtb.Select(0, 0);
                }
                finally
                {
                    // Redrawing resumes even if the RTF assignment throws.
                    rtb.EndUpdate();
                }

                form.Text = $"{name} Info";
                form.ShowDialog();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Resize this dialog to fit content
            int height = pnlBack.Height +                               // Top panel
                         rtbInfo.Height + rtbInfo.Margin.Vertical +     // rich text
                         SystemInformation.CaptionHeight +              // Bottom caption
                         Tools.WindowBorderPadding * 2;                 // Border
            // Top moves up by half the growth to keep the dialog vertically centred. For example,
            // growing by 100 pixels moves Top up 50.
            Top -= (height - Height) / 2;  // Adjust Y center
            Height = height;
        }

        private void rtbInfo_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Tools.OpenLink(e.LinkText);
        }

        private void rtbInfo_LinkToolTipRequest(object sender, ToolTipRequestEventArgs e)
        {
            e.ToolTip = e.Link;
        }
    }
}
