/*
 * Shows a disclaimer with OK and Cancel buttons; the caller reads the DialogResult.
 */
using BRIRETO.WinForms.Dialogs;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    public partial class DisclaimerForm : DialogBase
    {
        public DisclaimerForm()
        {
            InitializeComponent();
        }
    }
}
