/*
 * Edits one account's daily loss configuration. InitializeDialog copies the config into the
 * controls and clones its rules into the list view, so changes stay local until ApplyConfig writes
 * the controls and the list back into the same config object and passes it to the callback.
 * ApplyConfig runs on Apply and when the form closes with OK. Choosing another account loads that
 * account's config from DailyLossManager and refills every control. While the dialog is open, it
 * listens for account summary changes to show or clear the balance warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.WinForms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.Filtering;
using BRIRETO.Domain.OrderStrategies;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit {
  public partial class DailyLossLimitSetupDialog : DialogBase {
    /// <summary>
    /// The config being edited. It is replaced when the account changes, and ApplyConfig changes it
    /// in place.
    /// </summary>
    private DailyLossConfig _dailyLossConfig;
    private readonly Action<DailyLossConfig> _applyConfig;

    private readonly string _monitoringEnabledLabel = Resources.Localize("(Monitoring Enabled)");
    private readonly string _monitoringDisabledLabel = Resources.Localize("(Monitoring Disabled)");
    /// <summary>
    /// Alert template edited through chbAlert. Each added rule gets its own clone, so later edits
    /// do not reach rules that were already added.
    /// </summary>
    private readonly DailyLossAlert _newAlert = new DailyLossAlert();

    public DailyLossLimitSetupDialog(DailyLossConfig dailyLossConfig, Action<DailyLossConfig> applyConfig) {
      InitializeComponent();

      _applyConfig = applyConfig;
      InitializeDialog(dailyLossConfig);

      // The filter description over TotalBalance and its single condition are built only to fill
      // the field and operation combos for new rules. They are not kept.
      var fd = new FilterDescription<TotalBalance>();
      fd.Conditions.Add(((ColumnProvider<TotalBalance>)fd.FieldProvider).First.CreateCondition(fd));
      cbField.AddCases(fd.Conditions[0].GetOneTypeFieldHolders(true).OfType<IColumn<TotalBalance>>().ToList());
      foreach (var operation in fd.Conditions[0].Operations) {
        cbOperand.Items.Add(operation.Text);
      }
      cbActions.AddCases(GFEnum<DailyLossAction>.GetValues());
      // SelectionChangeCommitted fires only on a user choice, so this default does not check
      // chbAlert.
      cbActions.SelectedItem = DailyLossAction.AlertOnly;
    }

    private ITalriTia Client {
      get { return BRIRETO.Clients.WinForms.Classes.Global.Global.Client; }
    }

    /// <summary>
    /// Called from the constructor and on every account change. It overwrites all controls and the
    /// rule list from the given config.
    /// </summary>
    private void InitializeDialog(DailyLossConfig dailyLossConfig) {
      _dailyLossConfig = dailyLossConfig;
      chbMonitoringEnabled.Checked = _dailyLossConfig.IsMonitoring;
      rbAlways.Checked = _dailyLossConfig.IsAlwaysActive;
      rbIntervals.Checked = !rbAlways.Checked;
      chbDateInterval.Checked = _dailyLossConfig.UseDateInterval;
      chbTimeInterval.Checked = _dailyLossConfig.UseTimeInterval;
      SetDateTimeValue(cbDateFrom, _dailyLossConfig.DateInterval.Start);
      SetDateTimeValue(cbDateTo, _dailyLossConfig.DateInterval.End);
      SetDateTimeValue(cbTimeFrom, _dailyLossConfig.TimeInterval.Start);
      SetDateTimeValue(cbTimeTo, _dailyLossConfig.TimeInterval.End);

      lvdailyLossRules.List.Clear();
      foreach (var rule in _dailyLossConfig.Rules) {
        // Rules are cloned, so Reset and Remove work on copies and the config is untouched until
        // ApplyConfig.
        lvdailyLossRules.List.Add(rule.Clone() as DailyLossRule);
      }
      CheckButtonsStatus();
      accountCombo.Text = _dailyLossConfig.AccountKey;
      edLog.Text = _dailyLossConfig.LogBoard.ToString();
      lbWarningText.Text = "";
      // Shows or clears the balance warning right away instead of waiting for the next account
      // event.
      OnAccountSummaryChanged(_dailyLossConfig.Account);
      UpdateTriggeredRules();
    }

    /// <summary>
    /// Counts triggered rules for the Reset All caption. For example, 2 triggered rules out of 5
    /// gives "Reset (2)" and the button is enabled; 0 disables it.
    /// </summary>
    public void UpdateTriggeredRules() {
      var number = 0;
      foreach (var r in lvdailyLossRules.List) {
        number += r.IsTriggered() ? 1 : 0;
      }
      btResetAll.Text = Resources.Localize("Reset ({0})", number);
      btResetAll.Enabled = number > 0;
      lvdailyLossRules.RefreshList();
      btReset.Enabled = lvdailyLossRules.SelectedObject != null && lvdailyLossRules.SelectedObject.IsTriggered();
    }

    void TalriTia_OnAccountSummaryChanged(ITalriTia client, AccountSummaryChangedEventArgs e) {
      OnAccountSummaryChanged(e.Account);
    }

    private void OnAccountSummaryChanged(IAccount account) {
      // Ignores events for other accounts, a config whose CurrentNetLiqDay is today, and a config
      // without an account.
      if (!Equals(account, _dailyLossConfig.Account) || _dailyLossConfig.CurrentNetLiqDay == DateTime.Today || _dailyLossConfig.Account == null)
        return;

      // The subscription is kept, so a later summary event checks the balance again.
      if (!_dailyLossConfig.IsBalanceValid()) {
        lbWarningText.Text = Resources.Localize("Warning! Wait for the balance recalculation before setting the Risk Monitor filter");
        return;
      }

      lbWarningText.Text = "";
      // Once the balance is valid, no further events are needed.
      Client.Accounts.AccountSummaryChanged -= TalriTia_OnAccountSummaryChanged;
    }

    /// <summary>
    /// Clamps the value to the picker's range, because assigning DateTimePicker.Value outside that
    /// range throws; DateTime.MinValue becomes MinimumDateTime.
    /// </summary>
    private void SetDateTimeValue(DateTimePicker picker, DateTime value) {
      if (value < DateTimePicker.MinimumDateTime) {
        value = DateTimePicker.MinimumDateTime;
      }
      if (value > DateTimePicker.MaximumDateTime) {
        value = DateTimePicker.MaximumDateTime;
      }
      picker.Value = value;
    }

    private void chbMonitoringEnabled_CheckedChanged(object sender, EventArgs e) {
      gbDDL.Enabled = chbMonitoringEnabled.Checked;
      lbMonitoringState.Text = chbMonitoringEnabled.Checked ? _monitoringEnabledLabel : _monitoringDisabledLabel;
    }

    private void chbDateInterval_CheckedChanged(object sender, EventArgs e) {
      pnDateInterval.Enabled = chbDateInterval.Checked;
    }

    private void chbTimeInterval_CheckedChanged(object sender, EventArgs e) {
      pnTimeInterval.Enabled = chbTimeInterval.Checked;
    }

    private void rbIntervals_CheckedChanged(object sender, EventArgs e) {
      gbIntervals.Enabled = rbIntervals.Checked;
    }

    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);
      // Paired with the unsubscriptions in FormClosing and in OnAccountSummaryChanged.
      Client.Accounts.AccountSummaryChanged += TalriTia_OnAccountSummaryChanged;
    }

    protected override void OnShown(EventArgs e) {
      // Centred over a main window shorter than itself, its top was off the screen.
      Location = Tools.FitToScreen(Bounds).Location;
      base.OnShown(e);
    }

    private void DailyLossLimitSetupDialog_FormClosing(object sender, FormClosingEventArgs e) {
      Client.Accounts.AccountSummaryChanged -= TalriTia_OnAccountSummaryChanged;
      // Cancel or closing the window leaves the config as it was after the last Apply.
      if (DialogResult != DialogResult.OK) return;
      ApplyConfig();
    }

    private void ApplyConfig() {
      _dailyLossConfig.IsMonitoring = chbMonitoringEnabled.Checked;
      _dailyLossConfig.UseDateInterval = chbDateInterval.Checked;
      _dailyLossConfig.UseTimeInterval = chbTimeInterval.Checked;
      // Intervals with both boxes unchecked are saved as always active.
      _dailyLossConfig.IsAlwaysActive = rbAlways.Checked || (!_dailyLossConfig.UseDateInterval && !_dailyLossConfig.UseTimeInterval);
      _dailyLossConfig.DateInterval.Start = cbDateFrom.Value;
      // The last tick of the picked day D (the picker holds the time of the stored end), so the
      // whole end day is included.
      _dailyLossConfig.DateInterval.End = cbDateTo.Value.Date.AddDays(1).AddTicks(-1);
      _dailyLossConfig.TimeInterval.Start = cbTimeFrom.Value;
      _dailyLossConfig.TimeInterval.End = cbTimeTo.Value;
      // Clones of the list's rules go into the config, so a later Reset or Cancel leaves it as
      // applied.
      _dailyLossConfig.Rules.Clear();
      _dailyLossConfig.Rules.AddRange(lvdailyLossRules.List.Select(rule => rule.Clone() as DailyLossRule));
      _applyConfig(_dailyLossConfig);
    }

    private void clearToolStripMenuItem_Click(object sender, EventArgs e) {
      edLog.Clear();
    }

    private void btTest_Click(object sender, EventArgs e) {
      // The test form receives the live rule list, not a copy.
      var frm = new AutoLiquidationTestForm(lvdailyLossRules.List);
      frm.ShowDialog();
    }

    private void btAdd_Click(object sender, EventArgs e) {
      if (string.IsNullOrEmpty(cbField.Text) || string.IsNullOrEmpty(cbOperand.Text)) return;
      var r = new DailyLossRule();
      // Field and operation are stored by display text, and the value as decimal.ToString() in the
      // current culture.
      r.Condition.Add(cbField.Text, cbOperand.Text, edValue.Value.ToString());
      r.Alert = _newAlert.Clone() as DailyLossAlert;
      r.Action = (DailyLossAction) cbActions.SelectedItem;
      lvdailyLossRules.List.Add(r);
      CheckButtonsStatus();
    }

    private void btRemove_Click(object sender, EventArgs e) {
      if (lvdailyLossRules.SelectedObject != null) {
        lvdailyLossRules.List.Remove(lvdailyLossRules.SelectedObject);
      }
      CheckButtonsStatus();
      // Refreshes the Reset count in case the removed rule was triggered.
      UpdateTriggeredRules();
    }

    private void dailyLossRuleListView_OnSelectedObjectChanged(DailyLossRule value) {
      CheckButtonsStatus();
    }

    private void CheckButtonsStatus() {
      btAdd.Enabled = !string.IsNullOrEmpty(cbField.Text) && !string.IsNullOrEmpty(cbOperand.Text);
      btTest.Enabled = lvdailyLossRules.List.Count > 0;
      btRemove.Enabled = lvdailyLossRules.SelectedObject != null;
      btReset.Enabled = lvdailyLossRules.SelectedObject != null && lvdailyLossRules.SelectedObject.IsTriggered();
    }

    private void dailyLossRuleListView_SelectedIndexChanged(object sender, EventArgs e) {
      CheckButtonsStatus();
    }

    private void accountCombo1_SelectedIndexChanged(object sender, EventArgs e) {
      if (accountCombo.SelectedValue == null) return;
      // Unapplied edits for the previous account are discarded when the new config reloads the
      // controls.
      var cfg = DailyLossManager.Instance.GetOrCreateDailyLossConfig(accountCombo.SelectedValue);
      InitializeDialog(cfg);
    }

    private void btApply_Click(object sender, EventArgs e) {
      ApplyConfig();
    }

    private void btResetAll_Click(object sender, EventArgs e) {
      foreach (var rule in lvdailyLossRules.List) {
        rule.Reset();
      }
      UpdateTriggeredRules();
    }

    private void btReset_Click(object sender, EventArgs e) {
      if (lvdailyLossRules.SelectedObject != null) {
        lvdailyLossRules.SelectedObject.Reset();
      }
      UpdateTriggeredRules();
    }

    private void lvNewRule_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e) {
      // Needs pnFlow's children (field, operation, value, action, alert) in the same order as
      // lvNewRule's columns. A column dragged from 80 to 95 widens its control by 15.
      pnFlow.Controls[e.ColumnIndex].Width += e.NewWidth - lvNewRule.Columns[e.ColumnIndex].Width;
    }

    private void lvNewRule_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e) {
      // Sets the final width from the column width minus the control's margins, correcting drift
      // from the deltas applied while dragging.
      pnFlow.Controls[e.ColumnIndex].Width = lvNewRule.Columns[e.ColumnIndex].Width - pnFlow.Controls[e.ColumnIndex].Margin.Horizontal;
    }

    private void cbField_TextChanged(object sender, EventArgs e) {
      CheckButtonsStatus();
    }

    private void chbAlert_CheckedChanged(object sender, EventArgs e) {
      if (!chbAlert.Checked) return;
      // Only checking opens the alert editor on the template; unchecking leaves the template as it
      // is.
      AlertDialog.EditAlert(_newAlert);
    }

    private void cbActions_SelectionChangeCommitted(object sender, EventArgs e) {
      // Choosing AlertOnly checks the alert box, which opens the alert editor if the box was
      // unchecked.
      if ((DailyLossAction) cbActions.SelectedItem == DailyLossAction.AlertOnly)
        chbAlert.Checked = true;
    }
  }
}
