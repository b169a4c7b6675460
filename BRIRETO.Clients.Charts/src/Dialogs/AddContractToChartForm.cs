/*
 * Puts another contract on the chart: as a series over the chart's price area (on the other price
 * axis), in a new area of its own, or in place of the chart's contract. The contract is picked in
 * the lookup, or given (dropped on the chart).
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.Dialogs;
using UIResources = BRIRETO.WinForms.Classes.Resources;
using Label = System.Windows.Forms.Label;

namespace BRIRETO.Clients.Charts.Dialogs
{
    internal class AddContractToChartForm : OkCancelDialogBase
    {
        private readonly ChartPanel _chart;
        private readonly ICreateHistoryTimeSeries _createHistoryTimeSeries;
        private readonly ContractLookup _contract = new ContractLookup { Dock = DockStyle.Fill };
        private readonly RadioButton _overlay = new RadioButton { Text = UIResources.Localize("Add to the price area"), AutoSize = true, Checked = true };
        private readonly RadioButton _newArea = new RadioButton { Text = UIResources.Localize("Add in a new area"), AutoSize = true };
        private readonly RadioButton _replace = new RadioButton { Text = UIResources.Localize("Replace the chart's contract"), AutoSize = true };

        public AddContractToChartForm(ChartPanel chart, ICreateHistoryTimeSeries createHistoryTimeSeries)
            : this(chart, createHistoryTimeSeries, null, true)
        {
        }

        public AddContractToChartForm(ChartPanel chart, IContract contract, bool selectContract)
            : this(chart, Composition.StaticAccess.CreateHistoryTimeSeries, contract, selectContract)
        {
        }

        private AddContractToChartForm(ChartPanel chart, ICreateHistoryTimeSeries createHistoryTimeSeries, IContract contract, bool selectContract)
        {
            _chart = chart;
            _createHistoryTimeSeries = createHistoryTimeSeries;
            Text = UIResources.Localize("Add Contract");
            ClientSize = new Size(340, 170);
            var table = new TableLayoutPanel { Location = new Point(6, 6), Size = new Size(328, 124), ColumnCount = 2, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.Controls.Add(new Label { Text = UIResources.Localize("Contract:"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            table.Controls.Add(_contract, 1, 0);
            table.Controls.Add(_overlay, 1, 1);
            table.Controls.Add(_newArea, 1, 2);
            table.Controls.Add(_replace, 1, 3);
            Controls.Add(table);
            _contract.Enabled = selectContract;
            if (contract != null)
                _contract.SelectedValue = contract;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult != DialogResult.OK)
                return;
            var contract = _contract.SelectedValue;
            if (contract == null)
            {
                e.Cancel = true;
                return;
            }
            Apply(contract);
        }

        private void Apply(IContract contract)
        {
            if (_replace.Checked)
            {
                _chart.ReplaceContract(contract);
                return;
            }
            var profile = _chart.Profile;
            var series = _createHistoryTimeSeries.Create();
            series.CurrentTimeframe = _chart.State.Timeframe;
            if (_newArea.Checked)
                profile.Areas.CreateNew(AreaScale.Stock).Add(series);
            else
            {
                series.AxisType = profile.MasterSeries.AxisType == AxisType.Left ? AxisType.Right : AxisType.Left;
                profile.Areas.MasterArea.Add(series);
            }
            series.ContractInfo = DataHub.Instance[contract];
            _chart.ReloadSources();
        }
    }
}
