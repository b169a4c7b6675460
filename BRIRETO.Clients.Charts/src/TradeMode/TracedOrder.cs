/*
 * Represents one order drawn on a trading chart. It is either an existing order (Order set, with a
 * modify draft built from it) or a pending new order (Order null, with a new-order draft and a
 * linked type). TracePrice evaluates the price expression against the chart, rounds the result to
 * the tick size, updates the draft through PreviewModify and then sends the change through
 * InitiateModify. InitiateModify may first ask the user to stop tracing when the move exceeds a
 * configured tick count. Draw lays out the label at the draft price and stores the part rectangles
 * that DoHighlightBox reads. Tracing and Inverse changes, and rollbacks, are reported through the
 * shared TracingService.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using BRIRETO.Api;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using LanguageExt;

namespace BRIRETO.Clients.Charts.TradeMode
{
	public class TracedOrder : IComparable
	{
		/// <summary>
		/// Pixel padding between the label's outer border and its inner lines and text, used in the
		/// bounds, divider and text offsets in Draw.
		/// </summary>
		private const int InsideBorder = 1;

		/// <summary>
		/// The reference is readonly, but its fields are changed by PreviewModify, RollbackModify,
		/// CopyTo and the Qty setter; it holds the displayed values, which may not have been sent
		/// yet.
		/// </summary>
		public readonly UIOrderDraft OrderDraft; // IF Order = null -> NewOrder
		public IOrder Order;

		/// <summary>
		/// Evaluated on each TracePrice call while Tracing is on; it is compiled when its state is
		/// None, and an Error state turns tracing off.
		/// </summary>
		public DoubleExpression Expression = new DoubleExpression();
		/// <summary>
		/// Reset to Empty at the start of each Draw, so it stays empty when the price is outside
		/// the visible axis.
		/// </summary>
		public Rectangle Bounds;
		public Rectangle ModifyRect;
		public Rectangle CancelRect;
		public Rectangle QtyRect;
		public Rectangle EditRect;
		/// <summary>
		/// Pixel Y of the draft price, truncated to int, from the last Draw in which the price was
		/// visible.
		/// </summary>
		public float PriceLine;
		public OrderLinkedType LinkedType;
		public TracedOrderBox HighlightedBox;

		private bool _tracing;
		private bool _inverse;
		private readonly TracingService _service;

		/// <summary>
		/// Leaves OrderDraft null; only the other constructors assign it, and members such as
		/// PreviewModify, CopyTo and Draw dereference it.
		/// </summary>
		public TracedOrder(TracingService service)
		{
			_service = service;
		}

		public TracedOrder(TracingService service, IOrder order)
			: this(service)
		{
			Order = order;
			OrderDraft = new UIModifyOrderDraft(Client, order);
		}

		public TracedOrder(TracingService service, UINewOrderDraft orderDraft, OrderLinkedType linkedType)
			: this(service)
		{
			Order = null;
			OrderDraft = orderDraft;
			LinkedType = linkedType;
		}

		/// <summary>
		/// Notifies the service only when the value actually changes, so assigning the same value
		/// again raises nothing.
		/// </summary>
		public bool Tracing
		{
			get { return _tracing; }
			set
			{
				if (_tracing != value)
				{
					_tracing = value;
					_service.RaiseChanged(this);
				}
			}
		}

		private TradingChartConfig Config
		{
			get { return _service.Config; }
		}

		private ITalriTia Client { get { return Global.Client; } }

		/// <summary>
		/// Uses the order-based constructor, so the clone gets a new modify draft and no
		/// LinkedType; CopyTo then copies the expression text, draft values and tracing flag.
		/// </summary>
		public TracedOrder Clone()
		{
			var ret = new TracedOrder(_service, Order);
			CopyTo(ret);
			return ret;
		}

		public void CopyTo(TracedOrder dest)
		{
			dest.Expression.Text = Expression.Text;
			dest.OrderDraft.Type = OrderDraft.Type;
			dest.OrderDraft.Quantity = OrderDraft.Quantity;
			dest.OrderDraft.Price = OrderDraft.Price;
			dest.OrderDraft.Price2 = OrderDraft.Price2;
			// Assigned through the property, so the destination's service is notified only if its
			// tracing flag changes.
			dest.Tracing = Tracing;
		}

		/// <summary>
		/// Empty when there is no underlying order; Equals and GetHashCode compare items by this
		/// value.
		/// </summary>
		public Option<OrderID> ID { get { return Order?.ID; } }

        /// <summary>
        /// Returns false and changes nothing when GFTools.EqualDouble treats the prices as equal;
        /// otherwise it sets the price and, for drafts with more than one price, shifts Price2 by
        /// the same delta. Example: price 100 and Price2 99 moved to 102 gives Price2 101.
        /// </summary>
        public bool PreviewModify(double newPrice)
		{
			if (GFTools.EqualDouble(OrderDraft.Price, newPrice))
				return false;

			var priceDelta = newPrice - OrderDraft.Price;
			OrderDraft.Price = newPrice;

			// Change StopLimit Price2
			if (OrderDraft.GetPriceCount() > 1)
				OrderDraft.Price2 = OrderDraft.Price2 + priceDelta;
			return true;
		}

		/// <summary>
		/// Sends a modify request only for an existing order whose draft price is a number and that
		/// differs from the order in price, second price, quantity or type; with checkSafety and
		/// tracing on, a move larger than SafeModifyTicks first asks the user whether to stop
		/// tracing and roll back.
		/// </summary>
		public void InitiateModify(bool checkSafety)
		{
			if (Config == null)
				return;

			if (OrderDraft.Price != null && !double.IsNaN(OrderDraft.Price.Value) && Order?.Price != null)
			{
				// Check Safety
				if (!GFTools.EqualDouble(Order.Price, OrderDraft.Price) ||
					!GFTools.EqualDouble(Order.Price2, OrderDraft.Price2) ||
					Order.Quantity != OrderDraft.Quantity || 
					Order.Type != OrderDraft.Type)
				{
					// Truncated tick distance of the move. Example: order 100, draft 101.5, tick
					// 0.25 gives 6 ticks.
					var ticks = (int)(Math.Abs(Order.Price.Value - OrderDraft.Price.Value) / Order.Contract.TickSize);
					if (checkSafety && ticks > Config.SafeModifyTicks && Tracing)
					{
						// While the dialog is shown, TracePrice does nothing because Tracing is
						// false.
						Tracing = false;
						if (MessageDialog.Confirm(OwnerStyle.LastFocused, Resources.Localize(
								"{0}\nThe price will be modified on {1} ticks. Do you want stop tracing to prevent mistakes?",
								ToString(), ticks), Resources.Localize("Safe Traced Modify"), true))
						{
							Tracing = false;
							RollbackModify();
							return;
						}
						else
							Tracing = true;
					}

					// A separate draft is sent, so the conversions below change only the request
					// and not the displayed OrderDraft.
					var orderDraft = new UIModifyOrderDraft(Client, Order)
					{
						Quantity = OrderDraft.Quantity,
						Type = OrderDraft.Type,
						Price = OrderDraft.Price,
						Price2 = OrderDraft.Price2
					};

					// Stop orders whose price is already reached by the market are converted
					if (orderDraft.Contract.CurrentPrice != null)
					{
						if (OrderDraft.Type == OrderType.Stop || OrderDraft.Type == OrderType.StopLimit)
						{
							// Distance from the last price to the stop, negated for sells; under
							// half a tick means the stop is already reached. Example: buy stop
							// 100, last 100.1, tick 0.25 gives -0.1, so a Stop becomes Market and
							// a StopLimit becomes Limit at its Price2.
							double price = OrderDraft.Price.Value - orderDraft.Contract.CurrentPrice.LastPrice;
							if (!orderDraft.Side.IsBuySide())
								price = -price;
							if (price < orderDraft.Contract.TickSize * 0.5)
							{
								if (orderDraft.Type == OrderType.Stop)
									orderDraft.Type = OrderType.Market;
								else
								{
									orderDraft.Type = OrderType.Limit;
									orderDraft.Price = orderDraft.Price2;
								}
							}
						}
					}

					// Measured from the order's current price and passed to the chart's
					// BracketOrdersManager together with the outgoing draft before the request is
					// sent.
					var priceDelta = OrderDraft.Price.Value - Order.Price.Value;
					_service.Chart.BracketOrdersManager.ModifyDeltaTicks(orderDraft, priceDelta);

					Client.Orders.ModifyOrder(orderDraft.ToApiUnsafe());
				}
			}
		}

		/// <summary>
		/// Restores quantity and both prices from Order but not the type; Order must be set.
		/// </summary>
		public void RollbackModify()
		{
			OrderDraft.Quantity = Order.Quantity;
			OrderDraft.Price = Order.Price;
			OrderDraft.Price2 = Order.Price2;
			_service.RaiseChanged(this);
		}

		/// <summary>
		/// Does nothing for new-order items and for orders already in a final state.
		/// </summary>
		public void Cancel()
		{
			if (Order != null && !Order.IsFinalState)
				Client.Orders.CancelOrder(Order.ID);
		}

		/// <summary>
		/// Turns tracing off for order types without a price and on any compile or evaluation
		/// error. While the order has a pending command, the step is skipped. A finite result is
		/// rounded to the chart's tick size: 100.37 with tick 0.25 gives round(401.48)*0.25 =
		/// 100.25. A modification is sent only when that price differs from the draft.
		/// </summary>
		public void TracePrice(ChartProfile chart)
		{
			if (Tracing && Order != null && Global.Client.Orders.Drafts.GetPriceCount(Order.Type) == 0)
				Tracing = false;

			if (Tracing)
			{
				// For new-order items this check passes, so the draft still follows the
				// expression; InitiateModify then does nothing because Order is null.
				if (Order?.Commands.Pending == null)
				{
					if (Expression.State == ExpressionState.Error)
					{
						Tracing = false;
						return;
					}

					if (Expression.State == ExpressionState.None)
					{
						try
						{
							Expression.Compile(new ChartCalculator(chart));
							Expression.Initialize(chart);
						}
						catch (CalculatorException)
						{
							Tracing = false;
							return;
						}
					}

					try
					{
						// Get Result value, Round it by TickSize and Modify Order
						double result = Expression.Evaluate();
						if (!double.IsNaN(result) && !double.IsInfinity(result))
						{
							double tickSize = chart.MasterSeries.ContractInfo.TickSize;
							result = Math.Round(result / tickSize) * tickSize;

							if (PreviewModify(result))
								InitiateModify(true);
						}
					}
					catch
					{
						Tracing = false;
					}
				}
			}
		}

		/// <summary>
		/// New-order items always count as working, so CleanNonWorking keeps them.
		/// </summary>
		public bool IsWorking { get { return (Order == null || !Order.IsFinalState); } }
		/// <summary>
		/// GetForeColor fades the color of held items; new-order items count as held.
		/// </summary>
		public bool IsHeld { get { return (Order == null || Order.CurrentState == OrderState.Held || Order.CurrentState == OrderState.Locked || Order.CurrentState == OrderState.LockedOut); } }

        /// <summary>
        /// Without a contract, falls back to side, type and, for non-market orders, price. The
        /// expression text is appended unless its state is Error, and linked items get a localized
        /// Take Profit or Stop Loss prefix.
        /// </summary>
        public override string ToString()
		{
			string ret = string.Empty;
			if (OrderDraft.Contract != null)
				ret = OrderDraft.ToString();
			else
			{
				ret = $"{OrderDraft.Side} {OrderDraft.Type}";
				if (OrderDraft.Type != OrderType.Market)
					ret += " " + OrderDraft.Price;
			}

			if (Expression.State != ExpressionState.Error && !string.IsNullOrEmpty(Expression.Text))
                ret += " @ " + Expression.Text;

			// append linked type
			if (LinkedType == OrderLinkedType.TakeProfit)
                ret = Resources.Localize("Take Profit: ") + ret;
			if (LinkedType == OrderLinkedType.StopLoss)
                ret = Resources.Localize("Stop Loss: ") + ret;

			return ret;
		}

		/// <summary>
		/// When an order exists, its values take precedence over the draft.
		/// </summary>
		public OrderType Type { get { return Order?.Type ?? OrderDraft.Type; } }

		public int Qty
		{
			get { return Order?.Quantity ?? OrderDraft.Quantity; }
			// Updates the draft and, for an existing order, immediately sends a modification with
			// only the quantity changed; the getter keeps returning the order's quantity.
			set
			{
				OrderDraft.Quantity = value;
				if (Order != null)
					Client.Orders.ModifyOrder(new UIModifyOrderDraft(Client, Order) { Quantity = value }.ToApiUnsafe());
			}
		}

		private int Fills
		{
			// Zero for new-order items; when it is positive, Draw shows fills over quantity, such
			// as 2/5.
			get { return Order?.Fills.TotalQuantity ?? 0; }
		}

		public bool Inverse
		{
			get { return _inverse; }
			set
			{
				if (_inverse != value)
				{
					_inverse = value;
					_service.RaiseChanged(this);
				}
			}
		}

		public Color GetForeColor(TradingChartConfig tradingChartConfig)
		{
			// Held items get alpha HeldOpacity*255/100, so an opacity of 40 gives 102.
			var color = (Color)(OrderDraft.Side.IsBuySide() ? tradingChartConfig.BuyColor : tradingChartConfig.SellColor);
			if (IsHeld)
				color = Color.FromArgb(tradingChartConfig.HeldOpacity * 255 / 100, color);

			return color;
		}

		/// <summary>
		/// Only plain Stop drafts use the configured stop style; all other types are solid.
		/// </summary>
		internal DashStyle GetDashStyle(TradingChartConfig TradingChartConfig)
		{
			if (OrderDraft.Type == OrderType.Stop)
				return TradingChartConfig.StopStyle;
			return DashStyle.Solid;
		}

		/// <summary>
		/// With noRealDrawing set, only Bounds, PriceLine and the four part rectangles are updated.
		/// Any exception during layout or painting is swallowed, and the smoothing mode is restored
		/// in finally.
		/// </summary>
		public void Draw(Graphics g, float _X1, float _X2, AxisY AxisY, Region filledRegion, Color BackColor, TradingChartConfig TradingChartConfig, bool noRealDrawing)
		{
			var X1 = (int)_X1;
			var X2 = (int)_X2;

			var old = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.None;
			try
			{
				Bounds = Rectangle.Empty;

				// A null draft price is treated as 0, so the label is drawn only if 0 lies inside
				// the axis.
				var price = OrderDraft.Price ?? 0;
				if (AxisY.Inside(price))
				{
					try
					{
						var y = AxisY.ValueToPixels(price);
						PriceLine = (int)y;

						// Text measurements
						var qtys = Qty.ToString();
						if (Fills > 0)
							qtys = Fills.ToString() + '/' + qtys;
						var qtyTextSize = g.MeasureString(qtys, TradingChartConfig.OrderFont);
						var qtyTextSize1 = new Size((int)qtyTextSize.Width, (int)qtyTextSize.Height);
						var pricesSize = new Size(9, qtyTextSize1.Height);
						var cancelSize = new Size(qtyTextSize1.Height, qtyTextSize1.Height);
						var editTextSize = g.MeasureString("M", TradingChartConfig.OrderFont);
						var editTextSize1 = new Size((int)editTextSize.Width, (int)editTextSize.Height);

						// Calc full rectangle
						var width = qtyTextSize1.Width + pricesSize.Width + cancelSize.Width + editTextSize1.Width + 9 + 2 + 2;
						var X = X1 + qtyTextSize1.Height; // Starting X
						var Y1 = y - qtyTextSize1.Height / 2 - InsideBorder - 1;
						var Y2 = y + qtyTextSize1.Height / 2 + InsideBorder + 1;

						// Correct bracket bounds
						if (Type == OrderType.Limit && OrderDraft.Side.IsBuySide() ||
							Type == OrderType.Stop && !OrderDraft.Side.IsBuySide())
						{
							// Buy limits and sell stops hang below the price line, sell limits and
							// buy stops sit above it, and other types stay centered on it.
							Y1 = PriceLine;
							Y2 = Y1 + qtyTextSize1.Height + 2 + 2;
						}
						else if (Type == OrderType.Limit && !OrderDraft.Side.IsBuySide() ||
							Type == OrderType.Stop && OrderDraft.Side.IsBuySide())
						{
							Y2 = PriceLine;
							Y1 = Y2 - qtyTextSize1.Height - 2 - 2;
						}

						// !!! Y correction. It changes full rectangle position and is final !!!
						Bounds = new Rectangle(X, (int)Y1, width, qtyTextSize1.Height + 2 + 2);

						// corrected rectangle by filled rectangles
						if (!filledRegion.IsEmpty(g))
						{
							// When filled areas overlap the label's row, the label moves to four
							// pixels past their right edge, but only if it still ends before X2.
							using var correctRegion = filledRegion.Clone();
							var rect = new RectangleF(X1, Y1-1, X2 - X1, qtyTextSize1.Height);
							correctRegion.Intersect(rect);
							var bounds = correctRegion.GetBounds(g);
							if (!bounds.IsEmpty)
							{
								if (bounds.Right + Bounds.Width < X2)
								{
									Bounds.X = (int) (bounds.Right + InsideBorder*4);
									X = Bounds.X;
								}
							}
						}

						// calc Rectangles by rect
						QtyRect = new Rectangle(X, Bounds.Top, qtyTextSize1.Width + 2 + 1, Bounds.Height);
						// The boxes run left to right: quantity, price, cancel, edit; cancel and
						// edit each start one pixel after the previous box.
						ModifyRect = new Rectangle(X + qtyTextSize1.Width + 2+ 1, Bounds.Top, pricesSize.Width + 2 + 1, Bounds.Height);
						CancelRect = new Rectangle(ModifyRect.Right + 1, Bounds.Top, cancelSize.Width + 2 + 1, Bounds.Height);
						EditRect = new Rectangle(CancelRect.Right + 1, Bounds.Top, editTextSize1.Width + 2 + 1, Bounds.Height);

						if (!noRealDrawing)
						{
							// Draw
							using (var pen = new Pen(Inverse ? BackColor : GetForeColor(TradingChartConfig)) { DashStyle = GetDashStyle(TradingChartConfig) })
							{
								// Fill rect
								using (var bgBrush = new SolidBrush(Inverse ? GetForeColor(TradingChartConfig) : BackColor))
									g.FillRectangle(bgBrush, Bounds);

								// Outside border rect
								g.DrawRectangle(pen, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);

								// Inside border Full lines
								Y1 = Y1 + InsideBorder + InsideBorder;
								Y2 = Y2 - InsideBorder - InsideBorder;

								var xline = X + qtyTextSize1.Width + InsideBorder + InsideBorder;
								g.DrawLine(pen, xline, Y1, xline, Y2);

								// Highlight
								if (!Inverse)
									DoHighlightBox(g, BackColor, TradingChartConfig);

								// Draw Qty/Price/Cancel/Edit using Brush
								using (var textBrush = new SolidBrush(pen.Color))
								{
									// Draw qty
									g.DrawString(qtys, TradingChartConfig.OrderFont, textBrush, X + InsideBorder + InsideBorder, Y1);

									// Draw price
									if (Tracing) // draw fill circle
									{
										// While tracing, the price box shows a vertically centered
										// filled circle; otherwise it shows a double-headed
										// vertical arrow.
										var rect = new RectangleF(ModifyRect.Left + InsideBorder + 1, ModifyRect.Top + (ModifyRect.Height - ModifyRect.Width) / 2 + InsideBorder + 1, ModifyRect.Width - 4, ModifyRect.Width - 4);
										g.FillPie(textBrush, rect.Left, rect.Top, rect.Width, rect.Height, 0, 360);
									}
									else // Draw '⇅' (it is not working in custom font)
									{
										using (Pen pen2 = new Pen(pen.Color))
										{
											float x = ModifyRect.Left + ModifyRect.Width / 2;
											pen2.DashStyle = pen.DashStyle;
											pen2.StartCap = LineCap.ArrowAnchor;
											pen2.EndCap = LineCap.ArrowAnchor;
											g.DrawLine(pen2, x, Y1, x, Y2);
										}
									}
									g.DrawLine(pen, ModifyRect.Right, Y1, ModifyRect.Right, Y2);

									// Draw cancel 'X'
									var cancelRect = new Rectangle(CancelRect.Left + InsideBorder, CancelRect.Top + InsideBorder + InsideBorder, CancelRect.Width - 2 - 1, CancelRect.Width - 2 - 1);
									// The cross is drawn in a square whose side comes from the
									// cancel box width.
									g.DrawLine(pen, cancelRect.Left, cancelRect.Top, cancelRect.Right, cancelRect.Bottom);
									g.DrawLine(pen, cancelRect.Left, cancelRect.Bottom, cancelRect.Right, cancelRect.Top);
									g.DrawLine(pen, CancelRect.Right, Y1, CancelRect.Right, Y2);

									// Draw edit 'M'
									g.DrawString("M", TradingChartConfig.OrderFont, textBrush, EditRect.Left + InsideBorder, EditRect.Top + InsideBorder + InsideBorder);
								}
							}
						}
					}
					catch
					{
					}
				}
			}
			finally
			{
				g.SmoothingMode = old;
			}
		}

		/// <summary>
		/// Uses the rectangles from the current Draw, so it must run after they are computed.
		/// </summary>
		private void DoHighlightBox(Graphics g, Color BackColor, TradingChartConfig tradingChartConfig)
		{
			RectangleF rect = RectangleF.Empty;
			switch (HighlightedBox)
			{
				case TracedOrderBox.Qty:
					rect = QtyRect;
					break;
				case TracedOrderBox.Price:
					rect = ModifyRect;
					break;
				case TracedOrderBox.Edit:
					rect = EditRect;
					break;
				case TracedOrderBox.Cancel:
					rect = CancelRect;
					break;
			}

			using (Pen pen = new Pen(GetForeColor(tradingChartConfig), 2))
				g.DrawRectangle(pen, rect.Left, rect.Top, rect.Width, rect.Height);
		}

		/// <summary>
		/// Equality is by order ID only; TracedOrderList.IndexOf depends on this.
		/// </summary>
		public override bool Equals(object obj) { return ID == (obj as TracedOrder).ID; }

		public override int GetHashCode() { return ID.GetHashCode(); }

		/// <summary>
		/// Orders items by ID value, with new-order items treated as ID 0.
		/// </summary>
		public int CompareTo(object obj)
		{
			var orderItem = obj as TracedOrder;
			var thisOrderId = Order != null ? Order.ID.Value : 0;
			var orderItemId = orderItem.Order != null ? orderItem.Order.ID.Value : 0;
			return (int)Math.Sign(thisOrderId - orderItemId);
		}
	}
}
