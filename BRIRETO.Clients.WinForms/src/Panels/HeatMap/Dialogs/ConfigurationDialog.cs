/*
 * Edits a heat-map panel's view and volatility display settings in a modal dialog, and writes them
 * back only when the user confirms. The static ShowDialog builds the dialog around the panel.
 * OnLoad copies the panel's current values into the controls, and ApplyConfiguration copies them
 * back after OK, then redraws. While the dialog is open, it listens for changes to the volatile
 * list so that the reset-triggers button follows whether the chosen behavior has triggers to
 * clear. Restoring defaults only changes the controls, so Cancel still discards them.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.Clients.WinForms.Panels.HeatMap.Views;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtList;
using Behaviors = BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Dialogs
{
    public partial class ConfigurationDialog : DialogBase
    {
        private readonly HeatMapPanel _panel;

        /// <summary>
        /// Private, so the dialog is reached only through ShowDialog. The 250–2000 bounds are set
        /// after InitializeComponent, so they override whatever the resources gave
        /// nudBlinkInterval. The tooltip provider looks up each behavior type in
        /// VolatileViewPanel.Behaviors and shows its description; if the entry is missing, it
        /// yields null.
        /// </summary>
        private ConfigurationDialog(HeatMapPanel panel)
        {
            _panel = panel;
            InitializeComponent();
            nudBlinkInterval.Minimum = VolatileListView.MinimumBlinkInterval;
            nudBlinkInterval.Maximum = VolatileListView.MaximumBlinkInterval;
            nudBlinkInterval.TextChanged += NudBlinkInterval_TextChanged;
            cbVolatilityStateBehaviorType.SetToolTipTextProvider(t => VolatileViewPanel.Behaviors[t]?.GetDescription());
        }

        private void NudBlinkInterval_TextChanged(object sender, EventArgs e)
        {
            // Checks the typed text rather than Value, because Value lags behind typing. "100" or
            // "2500" disables OK, and "750" enables it.
            btnOK.Enabled = int.TryParse((sender as Control)?.Text, out int value) && value >= nudBlinkInterval.Minimum && value <= nudBlinkInterval.Maximum;
        }

        public static void ShowDialog(HeatMapPanel panel)
        {
            using (var dialog = new ConfigurationDialog(panel))
            {
                if (((Form)dialog).ShowDialog(panel) == DialogResult.OK)
                {
                    dialog.ApplyConfiguration();
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Paired with the unsubscribe in OnClosing, so the panel's list stops calling into the
            // dialog once it closes.
            _panel.hmpVolatile.ListView.List.ListChanged += OnVolatileListChanged;

            cbMirrorView.Checked = _panel.IsViewMirrored;
            cbViewOrientation.SelectedItem = _panel.Orientation;
            nudBlinkInterval.Value = _panel.hmpVolatile.VolatileBlinkInterval;
            cbVolatilityStateBehaviorType.SelectedItem = _panel.hmpVolatile.AlertStateBehaviorType;
            LoadVolatilityColorerSettings(_panel.hmpVolatile.ListView.VolatilityColorer);

            base.OnLoad(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            _panel.hmpVolatile.ListView.List.ListChanged -= OnVolatileListChanged;

            base.OnClosing(e);
        }

        private void ApplyConfiguration()
        {
            _panel.IsViewMirrored = cbMirrorView.Checked;
            _panel.Orientation = cbViewOrientation.SelectedValue;

            // The colour settings go into the colorer that the list view already holds.
            // RedrawVisibleItems(true) then repaints so the new settings show at once.
            _panel.hmpVolatile.VolatileBlinkInterval = (int)nudBlinkInterval.Value;
            _panel.hmpVolatile.AlertStateBehaviorType = cbVolatilityStateBehaviorType.SelectedValue;
            ApplyVolatilityColorerSettings(_panel.hmpVolatile.ListView.VolatilityColorer);

            _panel.hmpVolatile.ListView.RedrawVisibleItems(true);
        }

        /// <summary>
        /// Only the controls change here; nothing reaches the panel until OK runs
        /// ApplyConfiguration. A fresh AlertedVolatilityColorer supplies the default trend colours.
        /// </summary>
        private void ResetSettingsToDefault()
        {
            cbMirrorView.Checked = false;
            cbViewOrientation.SelectedItem = Orientation.Horizontal;
            nudBlinkInterval.Value = VolatileListView.DefaultBlinkInterval;
            cbVolatilityStateBehaviorType.SelectedItem = Behaviors.AlertStateBehaviorType.State;
            LoadVolatilityColorerSettings(new AlertedVolatilityColorer());
        }

        private void LoadVolatilityColorerSettings(AlertedVolatilityColorer colorer)
        {
            ccPositiveTrend.Color = colorer.GetTrendColor(VolatilityTrend.Positive);
            ccNegativeTrend.Color = colorer.GetTrendColor(VolatilityTrend.Negative);
            // When the colours match, ticking the box fires cbSameAsPositive_CheckedChanged, which
            // disables the negative picker.
            cbSameAsPositive.Checked = ccNegativeTrend.Color.Equals(ccPositiveTrend.Color);
        }

        private void ApplyVolatilityColorerSettings(AlertedVolatilityColorer colorer)
        {
            colorer.SetTrendColor(VolatilityTrend.Positive, ccPositiveTrend.Color);
            colorer.SetTrendColor(VolatilityTrend.Negative, ccNegativeTrend.Color);
        }

        private void cbSameAsPositive_CheckedChanged(object sender, EventArgs e)
        {
            // While the box is checked, the negative colour is copied once from the positive one.
            // Nothing in this class copies later changes to the positive picker, and unchecking
            // keeps the copied colour.
            if (sender is CheckBox checkBox)
            {
                ccNegativeTrend.Enabled = !checkBox.Checked;
                if (checkBox.Checked)
                {
                    ccNegativeTrend.Color = ccPositiveTrend.Color;
                }
            }
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            ResetSettingsToDefault();
        }

        private void cbVolatilityStateBehaviorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateVolatilityStateControls();
        }

        private void btnResetBehaviorState_Click(object sender, EventArgs e)
        {
            // Only behaviors that implement ITriggeredAlertStateBehavior have triggers to clear.
            // The button is refreshed afterwards because CanResetTriggers may now be false.
            if (GetAlertStateBehavior() is Behaviors.ITriggeredAlertStateBehavior tb)
            {
                tb.ResetTriggers();
            }
            UpdateVolatilityStateControls();
        }

        private Behaviors.IAlertStateBehavior GetAlertStateBehavior() => VolatileViewPanel.Behaviors[cbVolatilityStateBehaviorType.SelectedValue];

        private void OnVolatileListChanged(BaseExtList<VolatilityState> sender, BRIRETO.WinForms.ExtList.ListEventActions.ListEventArgs<VolatilityState> args)
        {
            UpdateVolatilityStateControls();
        }

        /// <summary>
        /// Hides the reset button for behaviors without triggers. For behaviors with triggers, it
        /// enables the button only while CanResetTriggers is true.
        /// </summary>
        private void UpdateVolatilityStateControls()
        {
            if (GetAlertStateBehavior() is Behaviors.ITriggeredAlertStateBehavior tb)
            {
                btnResetBehaviorState.Visible = true;
                btnResetBehaviorState.Enabled = tb.CanResetTriggers;
            }
            else
            {
                btnResetBehaviorState.Visible = false;
                btnResetBehaviorState.Enabled = false;
            }
        }

        private void ConfigurationDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Bounds is relative to the combo's parent, so Cursor.Position is converted to that
            // parent's coordinates. On a hit, help is marked handled and the dropdown opens with
            // item tooltips showing each behavior's description.
            if(cbVolatilityStateBehaviorType.Bounds.Contains(cbVolatilityStateBehaviorType.Parent.PointToClient(Cursor.Position)))
            {
                hlpevent.Handled = true;
                cbVolatilityStateBehaviorType.ShowItemsToolTip = true;
                cbVolatilityStateBehaviorType.DroppedDown = true;
            }
        }
    }
}
