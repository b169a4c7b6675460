using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using static BRIRETO.Clients.WinForms.Classes.OrderDraftSerializableToCsv;
using static BRIRETO.WinForms.Classes.Resources;
using Action = BRIRETO.WinForms.ActionList.Action;
using ActionGroup = BRIRETO.WinForms.ActionList.ActionGroup;
using GUI = BRIRETO.Clients.WinForms.Classes.Global.Global;

namespace BRIRETO.Clients.WinForms.Panels.Turbo
{
    /// <summary>
    /// Parked orders, one line of text each (as <see cref="OrderDraftSerializableToCsv"/> writes
    /// them), brought in by paste or import and sent at once: every checked, valid order, the two
    /// orders of a named chain as an OCO pair.
    /// </summary>
    [BusinessPanel("Turbo Order", MultipleMode = MultipleMode.Single, DefaultShowTools = true)]
    public class TurboOrderPanel : BasePanel
    {
        /// <summary>The parked orders; the Trader's settings file holds this list.</summary>
        public static List<TurboOrder> Orders { get; } = new List<TurboOrder>();

        private readonly TurboOrderListView _listView;
        private readonly Action actSend, actPaste, actCopy, actImport, actExport, actRemove, actClear;

        public TurboOrderPanel()
        {
            Text = Localize("Turbo Order");
            _listView = new TurboOrderListView { Dock = DockStyle.Fill, CheckBoxes = true, FullRowSelect = true };
            Controls.Add(_listView);

            actSend = NewAction("actSend", "Send Checked", Send_Click);
            actPaste = NewAction("actPaste", "Paste Orders", Paste_Click);
            actCopy = NewAction("actCopy", "Copy Orders", Copy_Click);
            actImport = NewAction("actImport", "Import...", Import_Click);
            actExport = NewAction("actExport", "Export...", Export_Click);
            actRemove = NewAction("actRemove", "Remove", Remove_Click);
            actClear = NewAction("actClear", "Clear", Clear_Click);
            var group = new ActionGroup { Name = "groupTurbo", Text = "Turbo Order" };
            group.Actions.AddRange(new[] { actSend, actPaste, actCopy, actImport, actExport, actRemove, actClear });
            actionList.ActionGroups.Add(group);
            actionList.Update += ActionList_Update;
        }

        private static Action NewAction(string name, string text, EventHandler click)
        {
            var action = new Action { Name = name, Text = text, ToolTipText = text };
            action.Click += click;
            return action;
        }

        protected override void OnShow()
        {
            base.OnShow();
            foreach (var order in Orders.Where(o => o.StoredDraft != null && o.OrderDraft.Contract == null))
                order.Resolve(o => RefreshOrders());
            RefreshOrders();
        }

        /// <summary>Marks the chains that hold anything but two valid orders, numbers the groups and shows the list.</summary>
        private void RefreshOrders()
        {
            var group = 0;
            foreach (var chain in Orders.GroupBy(o => o.Chain))
            {
                var unchained = string.IsNullOrEmpty(chain.Key) || chain.Key == TurboOrder.EmptyChain;
                var ok = unchained || (chain.Count() == 2 && chain.All(o => o.IsReady));
                foreach (var order in chain)
                {
                    order.IsChainStatusOK = ok;
                    order.ABGroupID = unchained ? group++ : group;
                }
                if (!unchained)
                    group++;
            }
            _listView.List.Load(Orders.ToList());
            _listView.RefreshList();
        }

        private void ActionList_Update(object sender, EventArgs e)
        {
            var connected = GUI.Client?.Connection.Aggregate.IsConnected == true;
            actSend.Enabled = connected && Orders.Any(o => o.Checked && o.IsReady && o.IsChainStatusOK);
            actCopy.Enabled = actExport.Enabled = actClear.Enabled = Orders.Count > 0;
            actRemove.Enabled = _listView.SelectedObjects.Count > 0;
        }

        /// <summary>Parses one order per line; the contracts are looked up, the rows shown as they resolve.</summary>
        internal void AddOrders(IEnumerable<string> lines)
        {
            foreach (var line in lines.Where(l => !string.IsNullOrWhiteSpace(l)))
            {
                var order = new TurboOrder { AsString = line.Trim() };
                Orders.Add(order);
                order.Resolve(o => RefreshOrders());
            }
            RefreshOrders();
        }

        private static IEnumerable<string> Lines(string text) => text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

        private string OrdersText => string.Join(Environment.NewLine, Orders.Select(o => { o.SaveDraft(); return Serialize(o.StoredDraft); }));

        private void Paste_Click(object sender, EventArgs e)
        {
            if (Clipboard.ContainsText())
                AddOrders(Lines(Clipboard.GetText()));
        }

        private void Copy_Click(object sender, EventArgs e) => Clipboard.SetText(OrdersText);

        private void Import_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*" })
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    AddOrders(File.ReadAllLines(dialog.FileName));
        }

        private void Export_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", DefaultExt = "csv" })
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    File.WriteAllText(dialog.FileName, OrdersText);
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            foreach (var order in _listView.SelectedObjects.ToList())
                Orders.Remove(order);
            RefreshOrders();
        }

        private void Clear_Click(object sender, EventArgs e)
        {
            if (!MessageDialog.Confirm(FindForm(), ref GUI.GlobalConfig.Alerts.ConfirmationClearTurbo,
                    Localize("Are you sure you want to remove all turbo orders?"), Localize("Warning!"), true))
                return;
            Orders.Clear();
            RefreshOrders();
        }

        /// <summary>Sends the checked, valid orders: chained pairs as OCO orders, the others one by one.</summary>
        private void Send_Click(object sender, EventArgs e)
        {
            RefreshOrders();
            var ready = Orders.Where(o => o.Checked && o.IsReady && o.IsChainStatusOK).ToList();
            if (ready.Count == 0 || !Hub.Orders.ConfirmOrders("Turbo", ready.Select(o => (UIOrderDraft)o.OrderDraft).ToArray()))
                return;
            foreach (var chain in ready.GroupBy(o => o.Chain))
            {
                if (string.IsNullOrEmpty(chain.Key) || chain.Key == TurboOrder.EmptyChain)
                    foreach (var order in chain)
                        Hub.Orders.SendOrder(order.OrderDraft, false);
                else
                    Hub.Orders.SendOCOOrders(true, chain.Select(o => o.OrderDraft).ToList());
                foreach (var order in chain)
                    order.Checked = false;
            }
            RefreshOrders();
        }
    }
}
