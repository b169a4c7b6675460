/*
 * Handler signature taking a sender and ToolTipEventArgs; any result travels back through e.
 */
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Controls.Chart.Details
{
    public delegate void GetToolTipTextDelegate(object sender, ToolTipEventArgs e);
}
