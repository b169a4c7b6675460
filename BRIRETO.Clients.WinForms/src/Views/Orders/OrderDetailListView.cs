/*
 * List view of an order's detail rows that keeps the row selection across list changes while the
 * same order is shown.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Views.Orders
{
    public class OrderDetailListView : ExtListView<OrderDetail, OrderDetailList, OrderDetailView>
    {
        private IOrder _selectedOrder;
        /// <summary>
        /// Indices selected at the last selection change; _selectedOrder holds the order shown at
        /// that moment.
        /// </summary>
        private int[] _selectedIndices = {};

        public OrderDetailListView() { 
            _CustomColor = CustomColor.Fore;
        }

        /// <summary>
        /// Hidden from the designer's property grid; reads and writes the order held by the
        /// underlying list.
        /// </summary>
        [Browsable(false)]
        public IOrder Order
        {
            get { return List.Order; }
            set { List.Order = value; }
        }

        protected override void OnItemSelectionChanged (ListViewItemSelectionChangedEventArgs e)
        {
            _selectedOrder = Order;
            _selectedIndices = base.SelectedIndices.Cast<int>().ToArray();
            base.OnItemSelectionChanged(e);
        }

        protected override void ViewListChanged(BaseExtList<OrderDetail> sender, BRIRETO.WinForms.ExtList.ListEventActions.ListEventArgs<OrderDetail> args) {
            base.ViewListChanged(sender, args);
            // Saved indices are reapplied after the base handler only if the shown order hasn't
            // changed since the selection was recorded.
            if (Equals(Order, _selectedOrder)) {
                foreach (var i in _selectedIndices)
                    SelectedIndices.Add(i);
            }
        }
    }
}
