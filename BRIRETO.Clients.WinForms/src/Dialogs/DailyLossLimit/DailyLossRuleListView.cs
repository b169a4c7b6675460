/*
 * Shows daily loss rules in an editable list with a check box per row and in-place editors for
 * columns 1 to 4: the condition's column, its operation, its numeric value and the rule's action.
 * When an editor opens, ShowEditorShown loads it from the rule's first condition, creating that
 * condition if the rule has none. When the editor closes, HideEditorHidden writes the edited value
 * back into that condition or into the action. The check box mirrors each rule's Enabled flag in
 * both directions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Filtering.Conditions;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.Filtering;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    public class DailyLossRuleListView : ExtEditableListView<DailyLossRule, DailyLossRuleList, DailyLossRuleView>
    {
        private readonly CaseBox cbCondition;
        private readonly CaseBox cbOperand;
        private readonly NumericUpDown edValue;
        private readonly EnumExtCombo<DailyLossAction> cbAction;

        public DailyLossRuleListView()
        {
            cbCondition = new CaseBox();
            cbOperand = new CaseBox();
            edValue = new NumericUpDown();
            cbAction = new EnumExtCombo<DailyLossAction>(Singleton<CamelFormatter<DailyLossAction>>.Instance);

            CheckBoxes = true;

            AssignEditor(1, cbCondition);
            AssignEditor(2, cbOperand);
            AssignEditor(3, edValue);
            AssignEditor(4, cbAction);

            EditorShown += ShowEditorShown;
            EditorHidden += HideEditorHidden;
            cbAction.VisibleChanged += actionCombo_VisibleChanged;

            // Range of plus or minus one trillion; ShowEditorShown assigns parsed values to Value,
            // and the setter throws if a value falls outside this range.
            edValue.Maximum = 1000000000000;
            edValue.Minimum = -1000000000000;
        }

        protected override ListViewItem CreateItem(int index)
        {
            // Sets the row's check state from Enabled before the item is built.
            CheckObject(List[index], List[index].Enabled);
            return base.CreateItem(index);
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            List[ice.Index].Enabled = ice.NewValue == CheckState.Checked;
            base.OnItemCheck(ice);
        }

        /// <summary>
        /// Reassigns the current value to itself so the combo's selection setter runs again
        /// whenever the editor is shown or hidden.
        /// </summary>
        private void actionCombo_VisibleChanged(object sender, EventArgs e)
        {
            cbAction.SelectedValue = cbAction.SelectedValue;
        }

        private void HideEditorHidden(ListViewItem ListItem, Int32 ColumnIndex, Control Editor)
        {
            var rule = List[ListItem.Index];

            switch (ColumnIndex)
            {
                // Reads the old operation text and value before Clear discards the condition, then
                // rebuilds the condition on the newly chosen column; with no selection the rule is
                // left unchanged.
                case 1:
                {
                    if (cbCondition.SelectedItem == null)
                        break;

                    var column = cbCondition.Text;
                    var operand = rule.Condition.Conditions[0].Operation.Text;
                    var value = rule.Condition.Conditions[0].RightExpression;

                    rule.Condition.Conditions.Clear();
                    rule.Condition.Add(column, operand, value);

                    break;
                }
                case 2:
                    // The cast yields null if the selected item is not an Operation.
                    rule.Condition.Conditions[0].Operation = cbOperand.SelectedItem as Operation;
                    break;
                case 3:
                    // Stored as text in the current culture, matching the Decimal.TryParse that
                    // reads it back when the editor opens.
                    rule.Condition.Conditions[0].RightExpression = edValue.Value.ToString();
                    break;
                case 4:
                    rule.Action = cbAction.SelectedValue;
                    break;
            }
        }

        private void ShowEditorShown(ListViewItem ListItem, Int32 ColumnIndex, Control Editor, ref Boolean ShowEditor, ref Boolean UseTextFromSubItem)
        {
            // Only the first condition of each rule is edited. A rule with none gets one built
            // from the provider's first column, and the provider must be a
            // ColumnProvider<TotalBalance> or the cast throws.
            var rule = List[ListItem.Index];
            var subItem = ListItem.SubItems[ColumnIndex];

            // !warn: Add cond.
            if (rule.Condition.Conditions.Count == 0)
                rule.Condition.Conditions.Add(((ColumnProvider<TotalBalance>)rule.Condition.FieldProvider).First.CreateCondition(rule.Condition));

            var cond = rule.Condition.Conditions[0];

            switch (ColumnIndex)
            {
                case 1:
                    var columns = new List<IColumn<TotalBalance>>(rule.Condition.Conditions[0].GetOneTypeFieldHolders(true).OfType<IColumn<TotalBalance>>());

                    // Filled only once, with the columns of the first rule edited, and then reused
                    // for every row; if no column's FullTitle matches the condition's field, the
                    // selection is null.
                    if (cbCondition.Items.Count == 0)
                        cbCondition.AddCases(columns);
                    cbCondition.SelectedItem = columns.Find(col => col.FullTitle == cond.Field);
                    break;
                case 2:
                    if (cbOperand.Items.Count == 0)
                        cbOperand.AddCases(cond.Operations);
                    if (cond.Operation != null)
                        cbOperand.SelectedItem = cond.Operation;
                    break;
                case 3:
                    edValue.DecimalPlaces = 2;
                    // Text that does not parse shows as 0, with two decimal places.
                    edValue.Value = Decimal.TryParse(cond.RightExpression, out var value) ? value : Decimal.Zero;
                    break;
                case 4:
                    cbAction.SelectedValue = rule.Action;
                    break;
            }
        }

        private Point GetScreenPoint(ListViewItem.ListViewSubItem listViewSubItem)
        {
            return PointToScreen(new Point(listViewSubItem.Bounds.X, listViewSubItem.Bounds.Y));
        }
    }
}
