/*
 * Edits the continuous-contract splicing rule of a base contract picked from a searchable list.
 * Selecting a contract loads its rule into the type and adjustment combo boxes and builds either a
 * spot-month or a schedule editor control inside pSplicing, and changing the type swaps that
 * editor. Save turns the current editor's result into a template and submits it to the client. A
 * RuleChanged event from the client reloads the editor when it concerns the selected contract.
 * Pending edits are checked through a flag that merges the form's own flag with each editor's, and
 * switching contracts or closing with edits asks Yes/No/Cancel first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Values.Contracts.Continuous;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtListView;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    public partial class ContinuousContractRulesForm : DialogBase
    {
        private readonly SearchListViewControl<FutureBaseSymbolListView> _searchListView;
        /// <summary>
        /// Contract whose rule is loaded in the editor, None until the first load; it supplies the
        /// ID for templates and restore-default and is the selection put back on Cancel.
        /// </summary>
        private Option<IBaseContract> _workingBaseContract;

        /// <summary>
        /// At most one of these two editors exists at a time, because SetToSpotMonth and
        /// SetToSchedule dispose and null the other one.
        /// </summary>
        private SpotMonthSplicingRuleControl _spotMonthControl;
        private ScheduleSplicingRuleControl _scheduleMonthControl;

        /// <summary>
        /// Set by combo changes only; edits inside the editor controls are tracked by those
        /// controls and merged in IsChanged.
        /// </summary>
        private bool _isChanged;

        public ContinuousContractRulesForm()
        {
            // The finally block resumes layout even if building the controls throws.
            SuspendLayout();
            try
            {
                InitializeComponent();

                _workingBaseContract = Option<IBaseContract>.None;

                _searchListView = new SearchListViewControl<FutureBaseSymbolListView>
                {
                    Parent = pSearchControlHolder,
                    Dock = DockStyle.Fill,
                };
                _searchListView.Initialize(tbSearch);

                // The rule panel stays disabled until a contract has been loaded.
                SetEditorEnabled(false);
                
                // Removed again in Dispose, so the client stops calling into a disposed form.
                Client.Contracts.Continuous.RuleChanged += TalriTia_OnContinuousContractRuleChanged;
                // Key navigation loads the newly selected contract the same way a click does.
                ListView.KeyUp += ListView_OnKeyUp;
                ListView.ItemClicked += ListView_OnItemClicked;

                // SetRuleControl enables this only for user-defined rules.
                bRestoreDefault.Enabled = false;
            }
            finally
            {
                ResumeLayout();
            }
        }

        private Api.ITalriTia Client => Global.Client;

        private FutureBaseSymbolListView ListView => _searchListView.ListView;

        private void SetBaseSymbol(IBaseContract baseContract)
            => lBaseSymbol.Text = baseContract == null ? string.Empty : baseContract.Symbol + " – " + baseContract.Description;

        private SplicingRulePriceAdjustment Adjustment
        {
            get => (SplicingRulePriceAdjustment) cbAdjustment.SelectedItem;
            set => cbAdjustment.SelectedItem = value;
        }

        private SplicingRuleType SplicingRuleType
        {
            get => cbType.SelectedValue;
            set => cbType.SelectedItem = value;
        }

        private void SetEditorEnabled(bool isEnabled)
            => pRule.Enabled = isEnabled;

        /// <summary>
        /// None whenever the list has no selected object.
        /// </summary>
        private Option<IBaseContract> SelectedBaseContract => Prelude.Optional(ListView.SelectedObject);

        private bool IsChanged
        {
            // A missing editor counts as unchanged, so this is true only if the form flag or an
            // existing editor reports a change.
            get => _isChanged || _spotMonthControl?.IsChanged == true || _scheduleMonthControl?.IsChanged == true;
            set => _isChanged = value;
        }

        /// <summary>
        /// Needs a non-null contract, since its rule is read directly. Setting the combo values
        /// fires their change handlers, which set the flag and may rebuild the editor, so the flag
        /// is cleared only at the very end.
        /// </summary>
        private void SetRuleControl(IBaseContract baseContract)
        {
            _workingBaseContract = Prelude.Optional(baseContract);
            SetBaseSymbol(baseContract);

            var contractRule = baseContract.ContinuousContractRule;

            SplicingRuleType = contractRule.RuleType;
            Adjustment = contractRule.Adjustment;

            // When the rule has neither sub-rule, the previous editor control is left in place.
            if (contractRule.SpotMonthRule != null)
                SetToSpotMonth(contractRule.SpotMonthRule.DeltaDays);
            else if (contractRule.ScheduleRule != null)
                SetToSchedule(baseContract, contractRule.ScheduleRule.Items);

            bRestoreDefault.Enabled = contractRule.IsUserDefined;
            bSave.Enabled = SelectedBaseContract != Option<IBaseContract>.None;

            IsChanged = false;
        }

        private void ListView_OnKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            // With no selection this passes null, which the click handler ignores.
            ListView_OnItemClicked(SelectedBaseContract.ValueUnsafe());
        }

        private void ListView_OnItemClicked(IBaseContract baseContract)
        {
            if (baseContract == null) return;

            // Edits to the previous contract are settled before the new one replaces them in the
            // editor.
            if (ShouldPromptToSave())
            {
                switch (PromptToSave())
                {
                    case DialogResult.Cancel:
                        // Cancel moves the list selection back to the contract still shown,
                        // keeping its edits.
                        ListView.SelectedObject = _workingBaseContract.ValueUnsafe();
                        return;

                    // No is not handled, so the new contract loads and the unsaved edits are
                    // dropped.
                    case DialogResult.Yes:
                        Save();
                        break;
                }
            }

            SetRuleControl(baseContract);
            SetEditorEnabled(ListView.SelectedObject != null);
        }

        private void TalriTia_OnContinuousContractRuleChanged(Api.ITalriTia a, ContinuousContractRuleChangedEventArgs e)
        {
            // Only a change to the currently selected contract reloads the editor, which also
            // clears the changed flag.
            if (e.BaseContract.ID == SelectedBaseContract.ValueUnsafe()?.ID)
                SetRuleControl(e.BaseContract);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Sorting by the Symbol column is applied once the form is first shown.
            ListView.SortColumn = "Symbol";
        }

        private bool ShouldPromptToSave() => IsChanged;

        private void SetToSpotMonth(int deltaDays)
        {
            // Removes whichever editor is shown before the old instances are disposed and the new
            // one is docked in.
            pSplicing.Controls.Clear();

            _scheduleMonthControl?.Dispose();
            _scheduleMonthControl = null;

            _spotMonthControl?.Dispose();
            _spotMonthControl = new SpotMonthSplicingRuleControl(deltaDays)
            {
                Parent = pSplicing,
                Dock = DockStyle.Fill
            };
        }

        private void SetToSchedule(IBaseContract baseContract, IReadOnlyList<ScheduleRuleItem> ruleItems)
        {
            pSplicing.Controls.Clear();
            
            _spotMonthControl?.Dispose();
            _spotMonthControl = null;
            _scheduleMonthControl?.Dispose();
            // The schedule editor also gets the spot-month delta days, or 0 when the rule has no
            // spot-month part.
            _scheduleMonthControl = new ScheduleSplicingRuleControl(Client, baseContract, ruleItems, baseContract.ContinuousContractRule.SpotMonthRule?.DeltaDays ?? 0)
            {
                Parent = pSplicing,
                Dock = DockStyle.Fill
            };
        }

        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Does nothing without a selection; the rebuild triggered from SetRuleControl is
            // followed there by a flag reset.
            SelectedBaseContract.IfSome(baseContract =>
            {
                switch (SplicingRuleType)
                {
                    case SplicingRuleType.SpotMonth:
                        SetToSpotMonth(baseContract.ContinuousContractRule.SpotMonthRule?.DeltaDays ?? 0);
                        break;

                    case SplicingRuleType.Schedule:
                        // A contract without a schedule rule starts the schedule editor with an
                        // empty item list.
                        SetToSchedule(baseContract, baseContract.ContinuousContractRule.ScheduleRule?.Items ?? new List<ScheduleRuleItem>());
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                IsChanged = true;
            });
        }

        private void bRestoreDefault_Click(object sender, EventArgs e)
        {
            // Nothing happens before an editor has been loaded; the restored rule arrives later
            // through RuleChanged.
            if (_spotMonthControl == null && _scheduleMonthControl == null) return;
            _workingBaseContract.IfSome(bc => Client.Contracts.Continuous.RestoreDefaultRule(bc.ID));
        }

        private void bSave_Click(object sender, EventArgs e) => Save();

        private DialogResult PromptToSave() =>
            MessageBox.Show(
                Resources.Localize("Selected rule has been changed. Do you want to save it?"),
                Resources.Localize("Save"),
                MessageBoxButtons.YesNoCancel);

        private void Save()
        {
            // The combo's rule type picks which editor's result is turned into a template and
            // submitted.
            switch (SplicingRuleType)
            {
                case SplicingRuleType.SpotMonth:
                    Try.Execute(() => Client.Contracts.Continuous.SubmitSpotMonthSplicingRule(GetSpotMonthTemplate().ValueUnsafe()));
                    break;

                case SplicingRuleType.Schedule:
                    Try.Execute(() => Client.Contracts.Continuous.SubmitScheduleSplicingRule(GetScheduleTemplate().ValueUnsafe()));
                    break;

                default:
                    throw new InvalidOperationException();
            }

        }

        /// <summary>
        /// None when no spot-month editor exists; otherwise the editor result is taken as the
        /// delta-day count.
        /// </summary>
        private Option<SpotMonthSplicingRuleTemplate> GetSpotMonthTemplate()
            => Prelude.Optional(_spotMonthControl)
                .Map(control => new SpotMonthSplicingRuleTemplate(
                    _workingBaseContract.ValueUnsafe().ID, Adjustment, (int)control.GetResult()));

        /// <summary>
        /// Same as above for the schedule editor, whose result is taken as the list of schedule
        /// items.
        /// </summary>
        private Option<ScheduleSplicingRuleTemplate> GetScheduleTemplate()
            => Prelude.Optional(_scheduleMonthControl)
                .Map(control => new ScheduleSplicingRuleTemplate(
                    _workingBaseContract.ValueUnsafe().ID, Adjustment, (IReadOnlyList<ScheduleRuleItem>)control.GetResult()));

        private void bClose_Click(object sender, EventArgs e) => Close();

        private void ContinuousContractRulesForm_Closing(object sender, CancelEventArgs e)
        {
            // Cancel keeps the form open, Yes saves before closing, and No closes without saving.
            if (!ShouldPromptToSave()) return;
            switch (PromptToSave())
            {
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;

                case DialogResult.Yes:
                    Save();
                    break;
            }
        }

        private void ContinuousContractRulesForm_Closed(object sender, EventArgs eventArgs)
        {
            ShowContinuousContractRules.Clear();
        }

        /// <summary>
        /// Any adjustment change, including the one made while loading a contract, marks the rule
        /// as changed.
        /// </summary>
        private void cbAdjustment_SelectedIndexChanged(object sender, EventArgs e) => IsChanged = true;

        protected override void Dispose(bool disposing)
        {
            Client.Contracts.Continuous.RuleChanged -= TalriTia_OnContinuousContractRuleChanged;
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
