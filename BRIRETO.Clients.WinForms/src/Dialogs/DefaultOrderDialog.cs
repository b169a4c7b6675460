/*
 * Edits per-asset-class order defaults in a working copy and writes them into the caller's
 * collection only when the dialog closes with OK. On load, InitializeOrderDefaults finds or
 * creates the working entry for the current asset class, seeding it from the caller's collection.
 * ShowOrderDefault then fits each editor to that class's policy and fills in the entry's values.
 * CollectTo reads the editors back into an entry. Save calls CollectTo for the current entry,
 * stores the clear-after-submit choice globally and merges every working entry into the caller's
 * collection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public partial class DefaultOrderDialog : DialogBase
    {
        #region Fields
        private readonly AssetPolicyType _assetType;
        /// <summary>
        /// The caller's collection: it is read on load and changed only in Save, so closing without
        /// OK leaves it untouched.
        /// </summary>
        private readonly OrderDefaults _originalOrderDefaults;
        /// <summary>
        /// Working copy that the editors are collected into; entries are added to it by
        /// InitializeOrderDefaults.
        /// </summary>
        private readonly OrderDefaults _orderDefaults = new OrderDefaults();
        #endregion

        #region Constructors
        public DefaultOrderDialog()
        {
            InitializeComponent();
        }

        public DefaultOrderDialog(OrderDefaults orderDefaults)
            : this()
        {
            _originalOrderDefaults = orderDefaults;
        }
        #endregion

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitializeOrderDefaults();
        }
        #endregion

        #region Methods
        private void InitializeOrderDefaults()
        {
            // First save what we have currently, then continue
            CollectTo(_orderDefaults[_assetType]);

            // When the working copy has no entry for this class yet, CollectTo above receives null
            // and returns without reading the editors.
            var present = _orderDefaults[_assetType];
            if (present == null)
            {
                // A missing entry comes from the caller's collection, or is a new OrderDefault if
                // that has none. It is tagged with the asset class so later lookups by class, and
                // the merge in Save, find it.
                present = _originalOrderDefaults[_assetType] ?? new OrderDefault();
                present.UIAssetClass = _assetType;
                _orderDefaults.Add(present);
            }
            ShowOrderDefault(present);
        }

        private void ShowOrderDefault(OrderDefault od)
        {
            var policy = AssetClassConditions.GetPolicy(od.UIAssetClass);

            cbContract.ContractKindFilter = policy.ContractKinds;
            cbContract.Text = od.Symbol;

            cbSide.UpdateAssetClass(policy);
            cbSide.SelectedValue = od.Side;

            // The maximum is set before the value because NumericUpDown throws when Value exceeds
            // Maximum. A stored Qty above MaxSupportedQuantity therefore makes the next line
            // throw.
            edQty.Maximum = policy.MaxSupportedQuantity;
            edQty.Value = od.Qty;

            cbType.UpdateAssetClass(policy);
            cbType.SelectedValue = od.Type;

            cbFlag.UpdateAssetClass(policy, Panels.OrderTicket.UITicketType.Standard);
            cbFlag.InitEditor(od.Flag);

            // Read from global configuration, not from the entry, so it is the same for every
            // asset class.
            cbClearAfterSubmit.Checked = Classes.Global.Global.GlobalConfig.ClearOrder;
        }

        private void CollectTo(OrderDefault orderDefault)
        {
            if (orderDefault == null)
                return;

            orderDefault.Symbol = cbContract.Text;

            // With no side selected (index -1), the entry keeps its previous Side.
            if (cbSide.SelectedIndex > -1)
            {
                orderDefault.Side = cbSide.SelectedValue;
            }

            // The decimal is truncated, so 10.7 becomes 10.
            orderDefault.Qty = (int) edQty.Value;
            orderDefault.Type = cbType.SelectedValue;
            orderDefault.Flag = cbFlag.SelectedValue.Flags;
        }

        private void Save()
        {
            Classes.Global.Global.GlobalConfig.ClearOrder = cbClearAfterSubmit.Checked;
            CollectTo(_orderDefaults[_assetType]);
            // For a working entry whose class already has an entry in the caller's collection,
            // Remove is called with the working entry before it is added. Entries for other
            // classes are only added.
            _orderDefaults.ForEach(od =>
            {
                if (_originalOrderDefaults[od.UIAssetClass] != null)
                {
                    _originalOrderDefaults.Remove(od);
                }
                _originalOrderDefaults.Add(od);
            });
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The OK button's DialogResult decides whether Save runs. Cancel or closing the window
        /// discards the edits.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                Save();
            }
            base.OnClosing(e);
        }
        #endregion
    }
}
