/*
 * Offers to resend a block allocation order for only the accounts whose child orders were not
 * rejected. Execute checks the connection, a config flag and the order's shape, then fills the
 * dialog with saved block names, a message, the recomputed total quantity and the accepted and
 * rejected account lists. On Yes, ResendABOrder rebuilds the block from the non-rejected children,
 * optionally saves it under the chosen name, and sends new drafts that keep any linked or OCO
 * structure. CreateNewAB and GetNewQty serve both the preview and the resend, so both show the
 * same quantity.
 */
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Dialogs;
using LanguageExt;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public partial class CreateResendingABDialog : DialogBase
    {
        public CreateResendingABDialog()
        {
            InitializeComponent();
        }

        private static IGFAdminClient Client
        {
            get { return Global.Client; }
        }

        public static void Execute(IOrder order)
        {
            if (!Client.Connection.Aggregate.IsConnected || !Global.GlobalConfig.SuggestToRecreateBlock)
                return;
            if (!IsBlockOrderValid(order))
                return;

            var rejected = GetRejectedNumber(order);

            using (var dialog = new CreateResendingABDialog())
            {
                FillWithAllocationBlocks(dialog.cbName, order.AllocationBlock.Name);
                // The resource text holds the placeholders; they receive the rejected count, the
                // total child count and the order.
                dialog.lbMessage.Text = string.Format(dialog.lbMessage.Text, rejected, order.ABChildren.Count, order);

                // This block exists only for the preview and the account split; ResendABOrder
                // builds its own block under the name left in cbName.
                var newAb = CreateNewAB(order, "temp");
                dialog.lbTotalQty.Text = string.Format(dialog.lbTotalQty.Text, GetNewQty(order, newAb.ToApi()));

                foreach (var abOrder in order.ABChildren)
                {
                    var abItem = order.AllocationBlock.Items[abOrder.Account.ID]?.ToUI();
                    // An account is listed as rejected only when no non-rejected child put it into
                    // the new block.
                    if (newAb.ApiItemTemplates.All(item => item.AccountID != abOrder.Account.ID))
                        dialog.lvRejected.List.Add(abItem);
                    else
                        dialog.lvAccepted.List.Add(abItem);
                }

                var result = dialog.ShowDialog();
                // Yes resends. Ignore clears SuggestToRecreateBlock, so later calls return at the
                // first check. No, which is also the cancel button, does nothing.
                if (result == DialogResult.Yes)
                    ResendABOrder(order, dialog.chbSave.Checked, dialog.cbName.Text);
                else if (result == DialogResult.Ignore)
                    Global.GlobalConfig.SuggestToRecreateBlock = false;
            }
        }

        private static int GetRejectedNumber(IOrder order)
        {
            return order.ABChildren.Count(child => child.CurrentState == OrderState.Rejected);
        }

        private static bool IsBlockOrderValid(IOrder order)
        {
            if (!IsSupportedOrderType(order))
                return false;
            if (order.AllocationBlock == null)
                return false;
            if (order.ABChildren == null || order.ABChildren.Count == 0)
                return false;

            // The order's own account must resolve through Client.Accounts.Wash, or no offer is
            // made.
            var wash = Client.Accounts.Wash.Get(order.Account.ID);
            if (wash == null)
                return false;

            var rejectedNumber = GetRejectedNumber(order);
            // A partial rejection is required: with none rejected there is nothing to resend, and
            // with all rejected the new block would be empty.
            if (rejectedNumber == 0 || rejectedNumber == order.ABChildren.Count)
                return false;

            // An OCO sibling, when present, must itself be rejected.
            if (order.OCO != null && order.OCO.CurrentState != OrderState.Rejected)
                return false;

            // Every child's account must have a block item, because CreateNewAB indexes Items by
            // account with no null check.
            foreach (var abOrder in order.ABChildren)
            {
                var abItem = order.AllocationBlock.Items[abOrder.Account.ID];
                if (abItem == null)
                    return false;
            }
            return true;
        }

        private static bool IsSupportedOrderType(IOrder order)
        {
            // Custom compound orders are excluded. The base contract must be a future, option or
            // compound, and the type must be Market, Limit, Stop or StopLimit.
            if (order.CustomCompound != null)
                return false;

            // no other types supported for now
            if (!order.Contract.BaseContract.ContractKind.IsFuture() &&
                !order.Contract.BaseContract.ContractKind.IsOption() &&
                !order.Contract.BaseContract.ContractKind.IsCompound())
                return false;

            if (order.Type != OrderType.Market && order.Type != OrderType.Limit &&
                order.Type != OrderType.Stop && order.Type != OrderType.StopLimit)
                return false;

            return true;
        }

        private static UIAllocationBlockTemplate CreateNewAB(IOrder parent, string name)
        {
            // The original rule is kept, and each non-rejected child contributes its block item's
            // account and lots.
            return new UIAllocationBlockTemplate(name, parent.AllocationBlock.Rule,
                parent.ABChildren
                .Where(order => order.CurrentState != OrderState.Rejected)
                .Select(order => parent.AllocationBlock.Items[order.Account.ID])
                .Select(abItem => new UIAllocationBlockItemTemplate(abItem.Account, abItem.Lots))
                .ToList()
            );
        }

        private static void FillWithAllocationBlocks(ComboBox comboBox, string existing)
        {
            foreach (var ab in Client.Allocation.Get())
                comboBox.Items.Add(ab.Name);
            // The text is set after the items are filled, so the original block name shows even
            // when no saved block has that name.
            comboBox.Text = existing;
        }

        private static void ResendABOrder(IOrder parent, bool save, string name)
        {
            var newAb = CreateNewAB(parent, name);
            // A saved block with the same name is filtered out and the new one is appended, so
            // saving replaces it. The whole list is then submitted.
            if (save)
                Client.Allocation.SubmitBlocks(Client.Allocation.Get().Where(ab => ab.Name != name).Concat(newAb.ToApi()).ToList());
            var newParentOrder = CreateDraft(parent, newAb);

            // A linked order takes precedence. The new parent is sent with a draft of the linked
            // order and, if the linked order has an OCO, a draft of that too. The parent's own OCO
            // is used only when there is no linked order.
            if (parent.Linked != null)
            {
                Hub.Orders.SendLinkedOrders(newParentOrder, CreateDraft(parent.Linked, newAb).AsList().Concat(Prelude.Optional(parent.Linked.OCO).Map(oco => CreateDraft(oco, newAb))).ToArray());
            }
            else if (parent.OCO != null)
            {
                Hub.Orders.SendOCOOrders(false, new[] { newParentOrder, CreateDraft(parent.OCO, newAb) }.ToList());
            }
            else
                Hub.Orders.SendOrder(newParentOrder);
        }

        private static UINewOrderDraft CreateDraft(IOrder parent, UIAllocationBlockTemplate newAb)
        {
            // Contract, side, type, prices, flags and comments are copied. The quantity is
            // recomputed from each order's own quantity-to-lots ratio.
            return new UINewOrderDraft
            {
                UIAllocationBlock = newAb,
                Contract = parent.Contract,
                Quantity = GetNewQty(parent, newAb.ToApi()),
                Comments = parent.Comments,
                Flags = parent.Flags,
                Side = parent.Side,
                Type = parent.Type,
                Price = parent.Price,
                Price2 = parent.Price2
            };
        }

        private static int GetNewQty(IOrder parent, AllocationBlockTemplate newAb)
        {
            // The per-lot multiplier uses integer division. For example, a quantity of 20 over a
            // 10-lot block gives 2, so a 7-lot new block yields 14. A quantity of 5 over 10 lots
            // gives 0, which Max raises to 1, yielding 7. A block with 0 total lots throws
            // DivideByZeroException.
            return newAb.TotalLots() * Math.Max(1, parent.Quantity / parent.AllocationBlock.TotalLots);
        }
    }
}
