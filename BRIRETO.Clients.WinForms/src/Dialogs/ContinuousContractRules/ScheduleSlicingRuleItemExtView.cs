/*
 * Lays out the grid for a schedule rule as four columns over DisplayableScheduleRuleItem rows: an
 * Enabled check box, the contract symbol, the expiration date and an editable switch date.
 * Toggling the check box or editing the switch date writes straight into the row and sets
 * IsChanged for the owning control to read.
 */
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    public class ScheduleSlicingRuleItemExtView
        : ExtView<DisplayableScheduleRuleItem>
    {
        public ScheduleSlicingRuleItemExtView()
        {
            AddColumns(
                new CheckBoxColumn<DisplayableScheduleRuleItem, bool>("Enabled", i => i.IsEnabled, rule => rule.IsEnabled ? CheckBoxCellState.Checked : CheckBoxCellState.Unchecked,
                    rule =>
                    {
                        // Each click flips the flag, so two clicks restore the original state.
                        rule.IsEnabled = !rule.IsEnabled;
                        IsChanged = true;
                    }),
                new Column<string>("Contract", i => i.Symbol),
                new ColumnBuilder<DisplayableScheduleRuleItem, System.DateTime>("Exp Date").Read(i => i.ExpirationDate).Format(ShortDateFormatter.Format_).Build(),
                new EditableColumn<DisplayableScheduleRuleItem, System.DateTime>(
                    new Column<System.DateTime>("Switch Date", new DelegateFormatter<System.DateTime>(ShortDateFormatter.Format_), i => i.SwitchDate),
                    new DateEditorStyle(), 
                    (x, value) =>
                    {
                        // The switch date is capped at the expiration date: with expiration on day
                        // 15, picking day 20 stores day 15, while picking day 10 keeps day 10.
                        x.SwitchDate = x.ExpirationDate < value ? x.ExpirationDate : value;
                        IsChanged = true;
                    })
            );
        }

        /// <summary>
        /// Only ever set to true here; clearing it is left to the code that owns the view.
        /// </summary>
        public bool IsChanged { get; set; }
    }
}
