/*
 * Collects the orders at one price, keyed and sorted by order ID, and turns them into a short text
 * label and per-type tallies. Adding or removing an order calls Update, which sorts each order's
 * open quantity into three buckets by state and pending command. For each order, Update also calls
 * UpdateStats, which adds up stop, market and limit quantities and flags OCO and trailing orders.
 * Draw paints the label, choosing the text color from selection first, then the OCO, trailing and
 * stop flags.
 */
using System.Collections.Generic;
using System.Drawing;

using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Clients.WinForms.Controls
{
	public class OrderCell : SortedList<OrderID, IOrder>, DOMListBox.IDrawable
	{
		readonly DOMColors _domColors;
		readonly double _price;
		string _text = "";
		public bool OCOPresent;
		public bool TSPresent;
		public int StopQuantity;
		public int LimitQuantity;
		public int MarketQuantity;

		public OrderCell(double price, DOMColors domColors)
		{
			_price = price;
			_domColors = domColors;
		}
		public void AddOrder(IOrder order)
		{
			// SortedList.Add throws if an order with the same ID is already in the cell, and then
			// the label is not rebuilt.
			Add(order.ID, order);
			Update();
		}
		public void RemoveOrder(IOrder order)
		{
			// Removing an ID that is not present changes nothing, but the label is still rebuilt.
			Remove(order.ID);
			Update();
		}
		public void Update()
		{
			int openQtyForPendingChange = 0;
			int openQtyForCanceling = 0;
			int openQtyForModifying = 0;
			ResetStats();
			foreach (IOrder order in Values) {
				// Open quantity is ordered minus filled; for example, 10 ordered with 4 filled
				// gives 6.
				int openQty = order.Quantity - order.Fills.TotalQuantity;
				if (order.CurrentState == OrderState.Unconfirmed || order.CurrentState == OrderState.Accepted || order.CurrentState == OrderState.Closed) openQtyForCanceling += openQty;
				else if (order.Commands.Pending!=null)	{
					// A pending change that keeps the price puts the open quantity in the first
					// bucket and the size difference in the minus bucket when shrinking or the
					// plus bucket when growing; for example, 10 cut to 7 adds 3 to the minus
					// bucket.
					if (order.Commands.Pending.Version != null && order.Price == order.Commands.Pending.Version.Price)
					{
						openQtyForPendingChange += openQty;
						if (order.Commands.Pending.Version.Quantity < order.Quantity) openQtyForModifying += order.Quantity - order.Commands.Pending.Version.Quantity;
						else					 openQtyForCanceling += order.Commands.Pending.Version.Quantity - order.Quantity;
					}
					else if (order.Price == _price) openQtyForModifying += openQty;
					else                            openQtyForCanceling += openQty;
				}
				else                            openQtyForPendingChange += openQty;
				UpdateStats(order, openQty);
			}
			// Build the string that will be displayed in the cell
			_text = "";
			if (openQtyForPendingChange > 0)  _text += openQtyForPendingChange.ToString();
			if (openQtyForCanceling > 0) _text += string.Format("+{0}", openQtyForCanceling);
			if (openQtyForModifying > 0)  _text += string.Format("-{0}", openQtyForModifying);
			// Example: 5 in the first bucket, 2 in the plus bucket, none in the minus bucket and
			// three orders gives "5+2 (3)".
			if (Count > 1) _text += string.Format(" ({0})", Count);
		}
		void ResetStats()
		{
			OCOPresent = TSPresent = false;
			StopQuantity = LimitQuantity = MarketQuantity = 0;
		}
		void UpdateStats(IOrder order, int openQty)
		{
			// An order counts as OCO only when its comment text begins with "OCO".
			OCOPresent |= (order.Comments != null && order.Comments.StartsWith("OCO"));
			TSPresent |= order.Type == OrderType.Trailing || order.Type == OrderType.ActiveTrailing;
			switch (order.Type)
			{
				case OrderType.Stop:
				case OrderType.StopAndReverse:
				case OrderType.Trailing:
				case OrderType.ActiveTrailing:
					StopQuantity += openQty;
					break;
				case OrderType.Market:
				case OrderType.MarketWithProtection:
				case OrderType.MarketToLimit:
				case OrderType.MarketOnOpen:
				case OrderType.MarketOnClose:
				case OrderType.MarketOutRight:
					MarketQuantity += openQty;
					break;
				// Any type not listed above, limit orders included, counts toward the limit
				// quantity.
				default:
					LimitQuantity += openQty;
					break;
			}
		}
		public override string ToString()
		{
			return _text;
		}
		public void Draw(DOMListBox list, Graphics g, Rectangle rect, Font font, Brush brush, StringFormat format, int cursorX)
		{
			Brush textBrush, ownBrush = null;
			// Selection or focus overrides every order color.
			if (list.ObjectSelected(this) || this == list.CurrentObject)
			{
				g.FillRectangle(SystemBrushes.Highlight, rect);
				textBrush = SystemBrushes.HighlightText;
			}
			else if (OCOPresent) textBrush = ownBrush = new SolidBrush(_domColors.OCO.Color);
			else if (TSPresent) textBrush = ownBrush = new SolidBrush(_domColors.TrailingStop.Color);
			else if (StopQuantity > 0) textBrush = ownBrush = new SolidBrush(_domColors.Stop.Color);
			else textBrush = brush;
			g.DrawString(ToString(), font, textBrush, rect, format);
			// Only a brush created here is disposed, because the passed-in brush and the system
			// brushes are not owned by this method.
			if (ownBrush != null) ownBrush.Dispose();
		}
	}
}
