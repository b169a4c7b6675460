/*
 * Binds one leg of a custom compound order ticket to its quantity spinner, side combo and contract
 * lookup, and exposes their values as the weight, side and contract that strategy rules read. The
 * owning collection creates legs by index and switches their mode. It also clears them or restores
 * them from drafts. A candidate contract can be placed in SuggestedAPIContract so that Contract
 * reports it instead of the selected one while rules are checked.
 */
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Values;
using BRIRETO.Domain.Strategies;
using BRIRETO.Domain.Strategies.Values;
using BRIRETO.Utils;
using System.Windows.Forms;
using CustomCompoundLegSerializable = BRIRETO.Clients.WinForms.Classes.OrderDraftSerializable.CustomCompoundSerializable.CustomCompoundLegSerializable;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    internal sealed class CompoundLeg : ISuggestedCompoundLeg
    {
        /// <summary>
        /// Cached domain wrapper for the current API contract; the Contract getter rebuilds it when
        /// the ID changes.
        /// </summary>
        private IContract _contract;
        public int Index { get; }
        public NumericUpDown QtyControl { get; }
        public OrderSideCombo SideControl { get; }
        public ContractLookup ContractControl { get; }

        /// <inheritdoc />
        public int Weight
        {
            get => (int)QtyControl.Value;
            set => QtyControl.Value = value;
        }

        /// <inheritdoc />
        public int Multiplier { get; set; }
        /// <summary>
        /// Sets the quantity and makes the spinner step by Multiplier, so Multiplier must be
        /// assigned before this setter for the step to match.
        /// </summary>
        public int SuggestedQty { set { Weight = value; QtyControl.Increment = Multiplier; } }

        public OrderSide Side
        {
            // A combo with nothing selected reads as OrderSide.None instead of converting a
            // missing value.
            get => SideControl.SelectedIndex != -1 ? SideControl.SelectedValue.ToStrategies() : OrderSide.None;
            set => SideControl.SelectedValue = value.ToApi();
        }

        /// <inheritdoc />
        public IContract Contract
        {
            get
            {
                // A suggested contract takes precedence over the selection. If both are null,
                // FromContract returns null and the placeholder FakeContract is used, and this
                // happens again on every read because apiContract is null.
                var apiContract = SuggestedAPIContract ?? APIContract;
                if (_contract == null || apiContract == null || _contract.ID != apiContract.ID.Value)
                    _contract = CompoundContract.FromContract(apiContract) ?? CompoundContract.FakeContract;
                return _contract;
            }
        }

        /// <inheritdoc />
        public BRIRETO.Api.Contracts.IContract APIContract
        {
            get => ContractControl.SelectedValue;
            set => ContractControl.SelectedValue = value;
        }

        public BRIRETO.Api.Contracts.IContract SuggestedAPIContract { get; set; }

        public void SetSuggestedStrike(StrikeRange value)
            => ContractControl.Request.Criteria.SetStrikeRange(value);

        public void SetMode(Mode mode)
        {
            // New enables all three controls, Modify leaves only the quantity editable, and
            // Disabled enables none.
            QtyControl.Enabled = mode == Mode.New || mode == Mode.Modify;
            SideControl.Enabled = mode == Mode.New;
            ContractControl.Enabled = mode == Mode.New;
        }

        internal CompoundLeg(int legIndex, System.Collections.IEnumerable controls)
        {
            Index = legIndex;

            // Controls are matched by a name ending in the one-based leg number, so leg index 0
            // takes controls ending in "1". For each control type the first match found is kept.
            var legNumber = (Index + 1).ToString();
            if (controls != null)
                foreach (Control control in controls)
                    if (control.Name.EndsWith(legNumber))
                    {
                        QtyControl = QtyControl ?? control as NumericUpDown;
                        SideControl = SideControl ?? control as OrderSideCombo;
                        ContractControl = ContractControl ?? control as ContractLookup;
                    }
        }

        public void SetDraftValues(CustomCompoundLegSerializable draftLeg)
        {
            QtyControl.Value = draftLeg.Quantity;
            SideControl.SelectedValue = draftLeg.Side;
            ContractControl.SelectedValue = draftLeg.ResolvedContract;
        }

        public CustomCompoundLegSerializable GetDraftValues()
        {
            return new CustomCompoundLegSerializable()
            {
                Quantity = (int)QtyControl.Value,
                Side = SideControl.SelectedValue,
                ResolvedContract = ContractControl.SelectedValue
            };
        }

        public enum Mode
        { Disabled, New, Modify }

        public void ClearValues(bool contractOnly = false)
        {
            // With contractOnly the weight and side are kept and only the contract selection is
            // cleared.
            if (!contractOnly)
            {
                Weight = 0;
                Side = OrderSide.None;
            }

            APIContract = null;
        }

        internal void SuspendLayout()
        {
            QtyControl.SuspendLayout();
            SideControl.SuspendLayout();
            ContractControl.SuspendLayout();
        }

        internal void ResumeLayout()
        {
            QtyControl.ResumeLayout();
            SideControl.ResumeLayout();
            ContractControl.ResumeLayout();
        }
    }
}
