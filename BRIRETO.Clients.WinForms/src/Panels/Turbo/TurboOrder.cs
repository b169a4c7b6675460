/*
 * Models one row of the turbo order list and how it is shown. Each TurboOrder keeps a serializable
 * copy of an order draft in StoredDraft and builds a live UINewOrderDraft from it on first access;
 * assigning OrderDraft or calling SaveDraft copies the live draft back, while LoadDraft and
 * Resolve copy the stored one into it. Status and IsReady come from validating the live draft
 * against the global client, with the chain flag added to Status only. The colorer, list view and
 * view classes display these rows, color them by side and readiness or by allocation-block group,
 * and keep Checked in step with the check boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Clients.WinForms.Views.Orders;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Views;
using static BRIRETO.WinForms.Classes.Tools;
using static BRIRETO.WinForms.Classes.Resources;
using LanguageExt;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Views.Views;

using static BRIRETO.Clients.WinForms.Classes.OrderDraftSerializableToCsv;
using OrderSide = BRIRETO.Api.Values.Orders.OrderSide;

namespace BRIRETO.Clients.WinForms.Panels.Turbo
{
    public class TurboOrder : IComparable<TurboOrder>
    {
        /// <summary>
        /// Only the OrderDraft property reads or writes this field.
        /// </summary>
        private UINewOrderDraft _orderDraft;
        public const string EmptyChain = "None";
        public TurboOrder() => Chain = EmptyChain;

        [XmlSerializable]
        public string AsString
        {
            // Reading always yields an empty string; assigning replaces StoredDraft with the
            // deserialized value without touching an already built OrderDraft.
            get => string.Empty;
            set => StoredDraft = Deserialize(value);
        }

        [XmlSerializable]
        public bool Checked { get; set; }

        [XmlSerializable]
        public string Chain { get; set; }

        [XmlIgnore]
        public int ABGroupID { get; set; }

        [XmlSerializable]
        public OrderDraftSerializable StoredDraft { get; set; }

        public UINewOrderDraft OrderDraft
        {
            get
            {
                if (_orderDraft == null)
                {
                    // The field is assigned before LoadDraft runs because LoadDraft reads
                    // OrderDraft again; loading first would re-enter this getter and recurse
                    // without end.
                    _orderDraft = new UINewOrderDraft();
                    if (StoredDraft != null) LoadDraft();
                }
                return _orderDraft;
            }
            set
            {
                _orderDraft = value;
                // Setting the draft immediately overwrites StoredDraft, creating it when null.
                SaveDraft();
            }
        }

        [XmlIgnore]
        public bool IsChainStatusOK { get; set; }

        public string Status
        {
            get
            {
                if (OrderDraft == null) return string.Empty;
                string result = string.Join(", ", Validate(OrderDraft));
                // Example: with validation errors Price and Quantity and the chain not OK, the
                // result is "Price, Quantity, Chain" with Chain localized; with no errors and the
                // chain OK it is "Ready to send" when Checked and "Order Parked" otherwise.
                result += result == string.Empty || IsChainStatusOK ? string.Empty : ", ";
                result += !IsChainStatusOK ? Localize("Chain") : string.Empty;
                return result == string.Empty ? Localize(Checked ? "Ready to send" : "Order Parked") : result;
            }
        }

        /// <summary>
        /// Unlike Status, readiness ignores IsChainStatusOK and Checked.
        /// </summary>
        public bool IsReady => OrderDraft != null && Validate(OrderDraft).IsEmpty();

        /// <summary>
        /// Each error is shown by the display name mapped to its type, falling back to its
        /// FieldName when no mapping exists.
        /// </summary>
        IEnumerable<string> Validate(UINewOrderDraft draft) =>
            draft.Validate(Global.Client).Select(err =>
                       ValidationMessageMapping.ToDisplayName(err.GetType())
                           .IfNone(() => err.FieldName));

        public void SaveDraft()
        {
            if (StoredDraft == null) StoredDraft = new OrderDraftSerializable();
            StoredDraft.FromDraft(OrderDraft);
        }

        public void LoadDraft()
        {
            // StoredDraft must be set before this is called.
            StoredDraft.ToDraft(OrderDraft);
            CheckDefaultABQuantity();
        }

        /// <summary>
        /// StoredDraft must be non-null. Its contracts are resolved first; the live draft is then
        /// reloaded from it and the callback receives this order.
        /// </summary>
        public void Resolve(Action<TurboOrder> callback) => StoredDraft.ResolveContracts(true,
            od =>
            {
                LoadDraft();
                callback(this);
            });

        void CheckDefaultABQuantity()
        {
            // A zero quantity takes the total lots of the allocation block, or stays 0 when the
            // draft has none.
            if (OrderDraft.Quantity == 0)
                OrderDraft.Quantity = OrderDraft.AllocationBlock.Map(ab => ab.TotalLots()).IfNone(0);
        }

        public int CompareTo(TurboOrder other)
        {
            // Orders with a symbol sort before those without, because false compares lower than
            // true; two orders with symbols then compare by string.CompareTo. Both StoredDraft
            // values must be non-null.
            int result = string.IsNullOrEmpty(StoredDraft.Symbol).CompareTo(string.IsNullOrEmpty(other.StoredDraft.Symbol));
            if (result == 0 && !string.IsNullOrEmpty(StoredDraft.Symbol)) result = StoredDraft.Symbol.CompareTo(other.StoredDraft.Symbol);
            return result;
        }
    }

    public class TurboOrderList : BaseExtList<TurboOrder>
    {
    }

    public class TurboOrderColorer : Colorer<TurboOrder>
    {
        /// <summary>
        /// When set, ready rows are colored by allocation-block group instead of by side.
        /// </summary>
        internal bool ABMode;
        /// <summary>
        /// Outside AB mode, or for rows that are not ready, the color follows the side: working
        /// colors when ready, completed colors otherwise, and Color.Empty for any other side.
        /// </summary>
        public override Color Get(TurboOrder item)
        {
            if (ABMode && item.IsReady)
            {
                // Odd groups, including negative odd IDs whose remainder is -1, get the window
                // color mixed with window text; even groups get the plain window color.
                if ((item.ABGroupID % 2) != 0)
                    return MixColor(Color.FromKnownColor(KnownColor.Window), Color.FromKnownColor(KnownColor.WindowText), 4);
                return Color.FromKnownColor(KnownColor.Window);
            }
            else
                switch (item.OrderDraft.Side)
                {
                    case OrderSide.Buy:
                        return item.IsReady ? OrderColorer.clWorkingBuy : OrderColorer.clCompletedBuy;
                    case OrderSide.Sell:
                        return item.IsReady ? OrderColorer.clWorkingSell : OrderColorer.clCompletedSell;
                }
            return Color.Empty;
        }
    }

    public class TurboOrderListView : EditableListView<TurboOrder, TurboOrderList, TurboOrderView>
    {
        public TurboOrderListView() => CustomColor = CustomColor.Fore;


        protected override System.Windows.Forms.ListViewItem CreateItem(int index)
        {
            // Before each item is created, the row's stored Checked flag is pushed to the list so
            // the check box matches the model.
            CheckObject(List[index], List[index].Checked);
            return base.CreateItem(index);
        }

        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            // Checked is written before the base handler runs, so the row already holds the new
            // state during base handling.
            List[ice.Index].Checked = (ice.NewValue == System.Windows.Forms.CheckState.Checked);
            base.OnItemCheck(ice);
        }
    }

    public class TurboOrderView : ExtView<TurboOrder>
    {
        public TurboOrderView() : base((TurboOrderColorer)Singleton<TurboOrderColorer>.Instance)
        {
            // The draft's own columns come from OrderDraftView, followed by Status; Chain is
            // inserted at a fixed position among them rather than appended.
            AddView(new Column<UINewOrderDraft>(nameof(TurboOrder.OrderDraft), to => to.OrderDraft), new OrderDraftView());
            AddColumns(new Column<string>(nameof(TurboOrder.Status), to => to.Status));
            Columns.Insert(9, new Column<string>(nameof(TurboOrder.Chain), to => to.Chain));
        }
    }
}
