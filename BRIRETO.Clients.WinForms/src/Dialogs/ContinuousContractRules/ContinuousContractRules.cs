/*
 * Provides the pieces used by the continuous contract rules dialog. These are a launcher that
 * allows one form at a time, combo boxes for the splicing price adjustment and rule type enums, a
 * row wrapper for schedule rule items, and the editable list view that shows those rows. The row
 * wrapper copies the switch date and enabled flag out of a ScheduleRuleItem so the list can edit
 * them. Only SaveState writes the edits back, by building a new item.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Contracts.Continuous;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using System;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    public static class ShowContinuousContractRules
    {
        /// <summary>
        /// The open form, or null after Clear has run.
        /// </summary>
        private static ContinuousContractRulesForm _dialog;

        public static void Show()
        {
            // Until Clear runs, every later call focuses the existing form and no new one is
            // created.
            if (_dialog != null)
            {
                _dialog.Focus();
                return;
            }
            _dialog = new ContinuousContractRulesForm();
            _dialog.Show();
        }

        public static void Clear() { _dialog = null; }
    }

    public class SplicingRulePriceAdjustmentComboBox : EnumExtCombo<SplicingRulePriceAdjustment>
    {
        public SplicingRulePriceAdjustmentComboBox()
        {
        }
    }

    public class SplicingRuleTypeComboBox : EnumExtCombo<SplicingRuleType>
    {
        public SplicingRuleTypeComboBox():
            base(new Formatter())
        {
        }

        private class Formatter : BRIRETO.WinForms.ExtList.Formats.Formatter<SplicingRuleType>
        {
            public override string Format(SplicingRuleType item)
            {
                // Shows each value's name passed through ExpandCamelCasing instead of the raw
                // ToString text.
                return BRIRETO.WinForms.Classes.Tools.ExpandCamelCasing(item.ToString());
            }
        }
    }

    public class DisplayableScheduleRuleItem : IComparable<DisplayableScheduleRuleItem>
    {
        public DisplayableScheduleRuleItem(string symbol, DateTime expirationDate, ScheduleRuleItem item)
        {
            // symbol and item are required, and a null for either throws ArgumentNullException;
            // expirationDate is only used for sorting.
            Symbol = symbol ?? throw new ArgumentNullException(nameof(symbol));
            Item = item ?? throw new ArgumentNullException(nameof(item));
            ExpirationDate = expirationDate;
            SwitchDate = item.SwitchDate;
            IsEnabled = item.IsEnabled;
        }

        public ScheduleRuleItem Item { get; private set; }

        public string Symbol { get; }

        public DateTime ExpirationDate { get; }

        /// <summary>
        /// SwitchDate and IsEnabled are editable copies, and the wrapped Item keeps its old values
        /// until SaveState is called.
        /// </summary>
        public DateTime SwitchDate { get; set; }

        public bool IsEnabled { get; set; }

        public void SaveState()
        {
            // Replaces Item with a new ScheduleRuleItem that has the same ContractID and the
            // edited switch date and enabled flag; the old item object is not changed.
            Item = new ScheduleRuleItem(Item.ContractID, this.SwitchDate, this.IsEnabled);
        }

        /// <summary>
        /// Rows sort by expiration date, earliest first; a null other counts as smaller, so null
        /// sorts before any item.
        /// </summary>
        public int CompareTo(DisplayableScheduleRuleItem other)
        {
            if (other == null)
            {
                return 1;
            }

            return this.ExpirationDate.CompareTo(other.ExpirationDate);
        }
    }

    public class ScheduleSlicingRuleItemExtListView : ExtEditableListView<DisplayableScheduleRuleItem,
        ScheduleSlicingRuleItemList, ScheduleSlicingRuleItemExtView>
    {
        public ScheduleSlicingRuleItemExtListView() : base()
        {
            // Column headers don't respond to clicks.
            HeaderStyle = ColumnHeaderStyle.Nonclickable;
        }
    }
}
