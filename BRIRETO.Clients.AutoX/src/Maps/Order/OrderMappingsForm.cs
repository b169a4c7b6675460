/*
 * Manages the named order-type mappings of the capture settings: lists them (one column per
 * incoming side and type) and lets the user add a new one, edit or remove the selected one.
 * Changes go straight into the configuration's OrderMap list.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.AutoX.TS;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.AutoX.Maps.Order
{
    public class OrderMappingsForm : DialogBase
    {
        private readonly TSConfig _config;
        private readonly OrderMappingsExtListView _list = new OrderMappingsExtListView { Dock = DockStyle.Fill };

        public OrderMappingsForm(TSConfig config)
        {
            _config = config;
            Text = Resources.Localize("Order Type Mappings");
            ClientSize = new System.Drawing.Size(640, 300);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(Button("Close", (s, e) => Close()));
            buttons.Controls.Add(Button("Remove", (s, e) => Remove()));
            buttons.Controls.Add(Button("Edit...", (s, e) => Edit()));
            buttons.Controls.Add(Button("New...", (s, e) => { if (OrderTypeMappingForm.CreateNew(_config) != null) Reload(); }));
            Controls.Add(_list);
            Controls.Add(buttons);
            _list.DoubleClick += (s, e) => Edit();
            Reload();
        }

        public static void Execute(TSConfig config)
        {
            using (var form = new OrderMappingsForm(config))
                form.ShowDialog();
        }

        private static Button Button(string text, EventHandler click)
        {
            var button = new Button { Text = Resources.Localize(text), AutoSize = true };
            button.Click += click;
            return button;
        }

        private void Reload()
        {
            _config.OrderMap.List.Sort();
            _list.List.Load(_config.OrderMap.List);
        }

        private void Edit()
        {
            if (_list.SelectedObject != null && OrderTypeMappingForm.Edit(_list.SelectedObject, _config))
                Reload();
        }

        private void Remove()
        {
            var mapping = _list.SelectedObject;
            if (mapping != null && MessageDialog.Confirm(this, Resources.Localize("Remove the mapping '{0}'?", mapping.Name), Text))
            {
                _config.OrderMap.List.Remove(mapping);
                Reload();
            }
        }
    }
}
