/*
 * Edits a trailing-stop offset in price points or in percent, next to a trigger choice. Both unit
 * radio buttons feed one handler that resets the price box's limits and precision. In points mode
 * the precision comes from the contract once SetParameters supplies one.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Values;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.WinForms.Controls
{
    using Api.Contracts;

    public partial class TrailingEditor : UserControl
    {
        public TrailingEditor()
        {
            InitializeComponent();
        }

        private IContract _contract;

        /// <summary>
        /// Unit mode at the last radio change. UpdateEditorPrecision compares against it to tell a
        /// real unit switch from a repeat call.
        /// </summary>
        private bool _prevIsInPercent;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Resets the trigger to Last and applies precision even if SetParameters was never
            // called.
            cbTrigger.SelectedValue = TriggerType.Last;
            UpdateEditorPrecision();
        }

        public int TriggerComboWidth
        {
            get { return cbTrigger.Width; }
            set { cbTrigger.Width = value; }
        }

        public int TrailingEditorWidth
        {
            get { return pedDelta.Width; }
            set
            {
                pedDelta.Width = value;
                // Puts the editor 2 px left of the points radio, and the label overlaps the editor
                // by 2 px. With the radio at 200, an editor width of 80 and a label width of 40,
                // the editor starts at 118 and the label at 80.
                pedDelta.Left = rbTrailingPoints.Left - pedDelta.Width - 2;
                lbDelta.Left = pedDelta.Left - lbDelta.Width + 2;
            }
        }

        public void SetParameters(IContract contract) {
            _contract = contract;
            UpdateEditorPrecision();
        }

        private void rbTrailingPoints_CheckedChanged(object sender, EventArgs e) {
            UpdateEditorPrecision();
            // Recorded after the update so the comparison sees the mode from before this change.
            _prevIsInPercent = rbTrailingPercent.Checked;
        }

        private void UpdateEditorPrecision()
        {
            // A unit switch resets the offset to 0 so a points value isn't read as a percent.
            // Otherwise the current price is carried over.
            var err = _prevIsInPercent == rbTrailingPercent.Checked ? pedDelta.Price : 0;
            if (rbTrailingPoints.Checked) {
                pedDelta.MaxValue = 1000000000;
                // Without a contract, fixed fallback parameters apply.
                if (_contract != null)
                    pedDelta.setParameters(_contract, err);
                else
                    pedDelta.setParameters(2, 0, 0.01, err);
            } else {
                pedDelta.setParameters(1, 0, 0.1, err);
                // Percent offsets are capped at 100.
                pedDelta.MaxValue = 100;
            }
        }
    }

    /// <summary>
    /// Fixes the generic combo to TriggerType as a non-generic control type, adding no behaviour.
    /// </summary>
    public class TriggerCombo : EnumExtCombo<TriggerType> {
        public TriggerCombo() {
        }
    }
}
