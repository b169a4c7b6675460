/*
 * Owner-draws the order tree list and builds tooltip text for an order. BaseOrderListView paints
 * rows itself: OnDrawItem draws the icon and the whole row of a group item, and OnDrawSubItem
 * paints the cells of every other item, indenting the first column. OrderListView binds it to
 * OrderList and StandardOrderView and scrolls newly added rows into view. GetToolTipText merges an
 * order's commands, states, fills and command results into lines ordered by time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Views.Orders
{
    public class BaseOrderListView<TList, TView> : TreeListView<AbstractOrderListItem, TList, TView>
        where TView : BaseOrderView, new()
        where TList : OrderList, new() {
        public BaseOrderListView()
        {
            OwnerDraw = true;
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e) {
            // Headers keep the standard look; only rows are custom-painted.
            e.DrawDefault = true;
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e) {
            if (e.Item != null && e.Item.ImageIndex >= 0)
            {
                // The icon sits at the item's indented X and is centred vertically: a 20-pixel row
                // with a 16-pixel image puts it 2 pixels below the top; the fetched image is
                // disposed after drawing.
                using (var image = e.Item.ImageList.Images[e.Item.ImageIndex])
                    e.Graphics.DrawImage(image, e.Item.Position.X, e.Bounds.Y + (e.Bounds.Height - image.Height) / 2);
            }

            // Group rows are drawn whole here, and OnDrawSubItem skips them, so the group name is
            // laid out across the row's bounds.
            var group = e.Item?.Tag as OrderGroupListItem;
            if (group != null && group.IsVisible) {
                var bounds = e.Bounds;
                // Painting starts after the indentation and the icon: with Position.X 40, Bounds.X
                // 0 and 16-pixel images, it starts at 56 and is 56 pixels narrower.
                var offset = e.Item.Position.X - e.Bounds.X + e.Item.ImageList.ImageSize.Width;
                bounds.X += offset;
                bounds.Width -= offset;
                using (
                    var back = new SolidBrush(e.Item.BackColor)) {
                    e.Graphics.FillRectangle(back, bounds);
                }

                // A dashed gray line along the bottom edge marks an expanded group.
                if (!List.IsCollapsed(group)) {
                    using (var pen = new Pen(Color.Gray, 1)
                    {
                        DashStyle = DashStyle.Dash
                    })
                        e.Graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
                }

                TextRenderer.DrawText(e.Graphics,
                    group.GroupName,
                    e.Item.Font,
                    bounds,
                    e.Item.ForeColor,
                    TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e) {
            var item = e.Item.Tag as AbstractOrderListItem;
            // Group rows were already painted in OnDrawItem, and cells whose tag is not an order
            // item are left unpainted.
            if (item == null || item is OrderGroupListItem) return;

            var bounds = e.Bounds;

            // Account for connecting lines for first item
            if (e.Header.Index == 0)
            {
                if (e.Item.ImageList != null) {
                    // The offset is the item's indentation within the cell, for example 40 when
                    // Position.X is 40 and bounds.X is 0, or 56 once a 16-pixel image width is
                    // added.
                    var xOffset = e.Item.Position.X - bounds.X;
                    // Don't add image width if the item has a visible parent since its parent item should be the minus sign
                    if (item.GetVisibleParent().Cast<AbstractOrderListItem, OrderGroupListItem>().IsNone)
                        xOffset += e.Item.ImageList.ImageSize.Width;
                    bounds.X += xOffset;
                    bounds.Width -= xOffset;
                }
            }

            // Draw background
            using (var back = new SolidBrush(e.Item.Selected ? SystemColors.Highlight : e.SubItem.BackColor))
            {
                // Selected rows use the system highlight colour while the text keeps the
                // sub-item's fore colour; the text is drawn with NoPrefix so an ampersand shows
                // literally.
                e.Graphics.FillRectangle(back, bounds);
            }

            // Draw text
            TextRenderer.DrawText(e.Graphics, 
                e.SubItem.Text,
                e.SubItem.Font, 
                bounds, 
                e.SubItem.ForeColor,
                TextFormatFlags.NoPrefix);
        }
    }

    public class OrderListView : BaseOrderListView<OrderList, StandardOrderView>
    {
        public OrderListView() {
            _CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;

            // The subscription lets newly added rows be scrolled into view.
            List.ListChanged += m_List_ListChanged;
        }

        private void m_List_ListChanged(BaseExtList<AbstractOrderListItem> sender, BRIRETO.WinForms.ExtList.ListEventActions.ListEventArgs<AbstractOrderListItem> args) {
            if (args.ActionType == BRIRETO.WinForms.ExtList.ListEventActions.ListActionType.Add) {
                // A new row is scrolled into view unless the control has focus and a row is
                // selected, in which case the view stays where it is.
                if (!Focused || SelectedIndices.Count == 0) Items[args.Index].EnsureVisible();
            }
        }

        /// <summary>
        /// Output has one line per detail and one per known command result, joined by newlines in
        /// ascending time; lines with equal timestamps keep their insertion order.
        /// </summary>
        public static string GetToolTipText(IOrder order)
        {
            var items = order.Commands.Select(cmd => new OrderDetail(order, cmd))
                .Concat(order.States.Select(state => new OrderDetail(order, state)))
                .Concat(order.Fills.Select(fill => new OrderDetail(order, fill))).ToList();
            items.Sort();
            // Dates are printed only when the order's local timestamp is not from today.
            var timeFmt = order.Timestamp.ToLocalTime().Date == DateTime.Today ? "HH:mm:ss.fff" : "MMM/dd HH:mm:ss.fff";
            var sortedItems = new SortedList<DateTime, List<string>>();
            foreach (var item in items) {
                var str = $"{item.Timestamp.ToLocalTime().ToString(timeFmt)}{(item.Command != null ? $" #{item.ID}" : "")}{(item.Action != DetailAction.State && item.Action != DetailAction.Cancel ? " " + Resources.Localize(item.Action) : "")} {item.Description} {(item.Action == DetailAction.Fill || item.Action == DetailAction.State ? item.Comments : "")}{(item.Command != null && !string.IsNullOrEmpty(item.Command.AppSoftware) ? string.Format(Resources.Localize(", sent by {0} "), item.Command.AppSoftware) : "")}";
                // The SortedList is keyed by timestamp, so output follows ascending time whatever
                // the detail sort above produced; details sharing a time are collected in one
                // list.
                if (!sortedItems.ContainsKey(item.Timestamp)) sortedItems[item.Timestamp] = new List<string>();
                sortedItems[item.Timestamp].Add(str);
                // Only ICommand details add a result line, placed at the result time; commands
                // whose state or type is Unknown add none.
                if (!(item.Command is ICommand)) continue;
                var resCmd = (ICommand) item.Command;
                if (resCmd.State == CommandState.Unknown || resCmd.Type == CommandType.Unknown) continue;
                if (!sortedItems.ContainsKey(resCmd.ResultTimestamp)) sortedItems[resCmd.ResultTimestamp] = new List<string>();
                sortedItems[resCmd.ResultTimestamp].Add($"{resCmd.ResultTimestamp.ToLocalTime().ToString(timeFmt)} {Resources.Localize(resCmd.TypeState)} {Resources.Localize(resCmd.ResultComments)}");
            }
            var strBuilder = "";
            foreach(var item in sortedItems)
                strBuilder += "\n" + String.Join("\n", item.Value);
            // Trim removes the newline placed before the first group along with any surrounding
            // whitespace.
            strBuilder = strBuilder.Trim();
            return strBuilder;
        }
    }
}
