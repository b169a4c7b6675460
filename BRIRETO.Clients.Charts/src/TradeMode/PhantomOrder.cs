/*
 * Draws one order item of a traced order as a small box that shows its absolute quantity at the
 * item's price level. The side comes from the sign of the item's quantity. Colors, opacity, font
 * and the stop dash style come from TradingChartConfig. Draw recomputes Bounds on each call and
 * moves the box right of any already filled area on that row. With noRealDrawing it stops after
 * computing Bounds, so the box position is known without painting.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Domain.OrderStrategies;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BRIRETO.Clients.Charts.TradeMode
{
    public class PhantomOrder
    {
        public readonly TracedOrder TracedOrder;
        public readonly OrderItem OrderItem;
        /// <summary>
        /// Holds the box from the last Draw; it stays empty until then and is not updated when the
        /// price is off the axis.
        /// </summary>
        public Rectangle Bounds = Rectangle.Empty;

        public PhantomOrder(TracedOrder tracedOrder, OrderItem orderItem)
        {
            TracedOrder = tracedOrder;
            this.OrderItem = orderItem;
        }

        public IOrder Order => TracedOrder.Order;

        bool Inverse => TracedOrder.Inverse;

        /// <summary>
        /// Zero or negative quantity counts as a sell, positive as a buy.
        /// </summary>
        OrderSide Side => OrderItem.Quantity <= 0 ? OrderSide.Sell : OrderSide.Buy;

        public Color GetForeColor(TradingChartConfig TradingChartConfig)
        {
            Color color = (Color)(Side == OrderSide.Sell
                ? TradingChartConfig.SellColor
                : TradingChartConfig.BuyColor);

            // HeldOpacity is a percentage: 50 gives alpha 50 * 255 / 100 = 127 by integer
            // division.
            color = Color.FromArgb(TradingChartConfig.HeldOpacity * 255 / 100, color);
            return color;
        }

        internal DashStyle GetDashStyle(TradingChartConfig TradingChartConfig)
        {
            // The dash style depends on the traced order's type, not on the item; only stop orders
            // use the configured style.
            if (Order.Type != OrderType.Stop)
            {
                return DashStyle.Solid;
            }

            return TradingChartConfig.StopStyle;
        }

        public void Draw(Graphics g, float _X1, float _X2, AxisY axisY, Region filledRegion, Color backColor,
            TradingChartConfig tradingChartConfig, bool noRealDrawing)
        {
            int X1 = (int)_X1;
            int X2 = (int)_X2;
            // The caller's smoothing mode is restored in finally, so it survives early returns and
            // exceptions.
            var smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.None;
            try
            {
                double level = OrderItem.Price;
                if (!axisY.Inside(level))
                    return;
                try
                {
                    float Y_ = axisY.ValueToPixels(level);
                    string Text = "" + System.Math.Abs(OrderItem.Quantity);
                    var s = g.MeasureString(Text, tradingChartConfig.OrderFont);
                    var size = new Size((int)s.Width, (int)s.Height);
                    int textBoundsWidth = (int)(size.Width + 2);
                    // The box starts one text height right of X1 and is centered on the price:
                    // text 20x14 at Y 100 gives x = X1 + 14, width 22, top 100 - 7 - 1 = 92,
                    // height 16.
                    int x = X1 + size.Height;
                    float Y1 = Y_ - size.Height / 2 - 1;
                    Bounds = new Rectangle(x, (int)Y1, textBoundsWidth, size.Height + 2);
                    // If the row already holds filled area, the box moves 2 px right of its
                    // bounds, but only when it still ends before X2; otherwise it stays where it
                    // was.
                    if (!filledRegion.IsEmpty(g))
                    {
                        using var reg = filledRegion.Clone();
                        var rect = new RectangleF(X1, Y1 - 1, X2 - X1, size.Height);
                        reg.Intersect(rect);
                        var rect2 = reg.GetBounds(g);
                        if (!rect2.IsEmpty && rect2.Right + Bounds.Width < X2)
                        {
                            Bounds.X = (int)(rect2.Right + 2);
                            x = Bounds.X;
                        }
                    }

                    if (noRealDrawing)
                        return;
                    // Inverse swaps the colors: the fill takes the fore color while the border and
                    // text take the back color.
                    using (var pen = new Pen(Inverse ? backColor : GetForeColor(tradingChartConfig)))
                    {
                        pen.DashStyle = GetDashStyle(tradingChartConfig);
                        using (Brush brush = new SolidBrush(Inverse ? GetForeColor(tradingChartConfig) : backColor))
                        {
                            g.FillRectangle(brush, Bounds);
                        }

                        g.DrawRectangle(pen, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
                        // The text is drawn one pixel lower and one pixel right of the box edge,
                        // inside the border.
                        Y1++;
                        using (Brush brush = new SolidBrush(pen.Color))
                        {
                            g.DrawString(Text, tradingChartConfig.OrderFont, brush, x + 1, Y1);
                        }
                    }
                }
                catch
                {
                    // Any exception while measuring or drawing ends the call without drawing
                    // further; Bounds may already hold the new position.
                    return;
                }
            }
            finally { g.SmoothingMode = smoothingMode; }
        }
    }
}
