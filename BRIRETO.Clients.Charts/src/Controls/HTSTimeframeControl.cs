// ReSharper disable MemberCanBePrivate.Global

using System.Windows.Forms;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Controls
{
    public partial class HTSTimeframeControl : UserControl
    {
        /// <summary>
        /// The series being edited; the constructor uses it to check whether it is the profile's
        /// master series.
        /// </summary>
        private readonly HistoryTimeSeries TimeSeries;

        #region ctor

        public HTSTimeframeControl(HistorySeriesTimeframe HTSTimeframe, HistoryTimeSeries TimeSeries)
        {
            this.InitializeComponent();

            this.TimeSeries = TimeSeries;

            // For the master series the chart-wide option is forced on and locked, and the passed
            // timeframe is not loaded into timeframeControl.
            if (TimeSeries.Profile.MasterSeries == TimeSeries)
            {
                this.chkChartWide.Text = Resources.Localize("{0} (master series)", this.chkChartWide.Text);
                this.chkChartWide.Checked = true;
                this.chkChartWide.Enabled = false;
            }
            else
            {
                this.chkChartWide.Checked = HTSTimeframe.ChartWide;
                this.timeframeControl.Timeframe = HTSTimeframe.Timeframe;
            }

            // The volume option is offered only when contract info is available and reports volume
            // data. Because && stops at the first false operand, ContractInfo is not read when the
            // info is unavailable.
            this.timeframeControl.VolumeEnabled =
                TimeSeries.IsContractInfoAvailable && TimeSeries.ContractInfo.HasVolumeData;
        }

        #endregion

        /// <summary>
        /// A new object is built on each read from the current checkbox and timeframe state.
        /// </summary>
        public HistorySeriesTimeframe HistorySeriesTimeframe =>
            new HistorySeriesTimeframe(this.chkChartWide.Checked, this.timeframeControl.Timeframe);

        private void chkChartWide_CheckedChanged(object sender, System.EventArgs e)
        {
            // While chart-wide is checked, the per-series timeframe cannot be edited.
            this.timeframeControl.Enabled = !this.chkChartWide.Checked;
        }
    }
}
