/*
 * Turns orders, order commands and fills into chart annotations. The annotation classes implement
 * IAutoAnnotation: each gives a time Point and a Price for placement, plus text, tooltip, colors
 * and tags, and builds the DrawingObject that draws it. The aggregated classes gather several
 * fills or commands at one time point and derive a combined quantity and price; the other classes
 * wrap a single fill or command. Text and colors come from the OrderAnnotations or
 * OrderStageAnnotations settings passed in. An annotation with text draws as an OrderArrow and one
 * without text draws as an OrderTriangle, while stage annotations draw lines, crosses and fill
 * markers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.WinForms.Panels.Dom;

namespace BRIRETO.Clients.Charts.TradeMode
{
    /// <summary>
    /// Annotation for all fills grouped at one time point; callers fill the Fills list, and most
    /// members read Fills[0], so the list must not be empty when they are used.
    /// </summary>
    public class AggregatedFillAnnotation : IAutoAnnotation
    {
        internal List<IFill> Fills = new List<IFill>();

        private readonly OrderAnnotations _provider;

        public AggregatedFillAnnotation(OrderAnnotations provider, DateTime point)
        {
            _provider = provider;
            Point = point;
        }

        /// <summary>
        /// Computes a quantity-weighted average over active fills only. For example, fills of 2 at
        /// 100 and 3 at 105 give qty 5, sum 200 + 315 = 515 and price 103. If no fill is active,
        /// qty stays 0 and price is set to 0 so there is no division by zero.
        /// </summary>
        private void Calculate(out double price, out int qty)
        {
            qty = 0;
            double sum = 0;
            foreach (var fill in Fills)
            {
                if (fill.IsActive)
                {
                    qty += fill.Quantity;
                    sum += (fill.Quantity * fill.Price);
                }
            }

            if (qty != 0)
            {
                price = sum / qty;
            }
            else
            {
                price = 0;
            }
        }

        /// <summary>
        /// True while at least one fill is active; inactive fills are also left out of the quantity
        /// and price.
        /// </summary>
        public bool Active
        {
            get { return Fills.Any(fill => fill.IsActive); }
        }

        /// <summary>
        /// Debug text: point, summed quantity, average price, then each fill's short time followed
        /// by a comma.
        /// </summary>
        public override string ToString()
        {
            double price;
            int qty;
            Calculate(out price, out qty);
            string sFills = string.Empty;
            foreach (var fill in Fills)
            {
                sFills += fill.Timestamp.ToShortTimeString() + ", ";
            }
            return string.Format("{0}: {1}@{2} => {3}", Point, qty, price, sFills);
        }

        public DateTime Point { get; private set; }
        
        public double Price
        {
            get
            {
                double dPrice;
                int dQty;
                Calculate(out dPrice, out dQty);
                return dPrice;
            }
        }

        /// <summary>
        /// Empty when fills are drawn as triangles, which makes CreateContainer return an
        /// OrderTriangle. A single fill is formatted as that fill; several fills are formatted with
        /// the first fill's order, the active quantity and the average price.
        /// </summary>
        public string Text
        {
            get
            {
                if (_provider.FillsAsTriangle)
                    return string.Empty;
                double dPrice;
                int qty;
                Calculate(out dPrice, out qty);
                if (Fills.Count == 1)
                    return _provider.FormatText(Fills[0]);
                return _provider.FormatText(Fills[0].Order, qty, dPrice);
            }
        }

        public string Tooltip
        {
            get { return _provider.FormatTooltip(Fills); }
        }

        /// <summary>
        /// Buy fills anchor to the bar's Low and sell fills to its High. This happens only when
        /// labels are shown and high/low anchoring is on; otherwise an empty string means no
        /// anchoring.
        /// </summary>
        public string AnchorTo
        {
            get
            {
                if (!_provider.FillsAsTriangle && _provider.AnchorToHighLow && string.IsNullOrEmpty(this.Text) == false)
                {
                    return Fills[0].Order.Side.IsBuySide() ? "Low" : "High";
                }
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Order and fill IDs are only available when exactly one fill is in the group; the
        /// aggregation time is available for any group.
        /// </summary>
        public object GetTag(string name)
        {
            if ((Fills.Count == 1))
            {
                if (name == "Order ID")
                    return Fills[0].Order.ID;
                else if (name == "Fill ID")
                    return Fills[0].ID;
            }
            if (name == "Agg. Date/Time")
                return Point;
            return null;
        }

        /// <summary>
        /// The side is taken from the first fill's order, and the color is given alpha 192 of 255
        /// so it is partly see-through.
        /// </summary>
        public Color BackColor
        {
            get 
            {
                Color oc = Fills[0].Order.Side.IsBuySide() ? _provider.BuyColor : _provider.SellColor;
                return Color.FromArgb(192, oc);            
            }
        }

        public Color ForeColor
        {
            get { return _provider.FillsForeColor; }
        }

        /// <summary>
        /// The arrow direction comes from the sign of the summed active quantity: qty &gt; 0 gives
        /// the buy-style arrow, and zero or negative gives the sell-style arrow.
        /// </summary>
        public Details.DrawingObject CreateContainer()
        {
            double price;
            int qty;
            Calculate(out price, out qty);
            if (String.IsNullOrEmpty(Text))
                return new OrderTriangle();
            else
                return new OrderArrow(qty > 0, _provider);
        }

        public IAutoAnnotationProvider Provider
        {
            get { return _provider; }
        }
    }

    /// <summary>
    /// Two separate fill aggregates, Long and Short, made with the same provider and the same time
    /// point.
    /// </summary>
    public class AggregatedFillAnnotationPair
    {
        public readonly AggregatedFillAnnotation Long;
        public readonly AggregatedFillAnnotation Short;

        public AggregatedFillAnnotationPair(OrderAnnotations provider, DateTime point)
        {
            Long = new AggregatedFillAnnotation(provider, point);
            Short = new AggregatedFillAnnotation(provider, point);
        }
    }

    /// <summary>
    /// Annotation for the latest non-cancel command of each order at one time point.
    /// </summary>
    public class AggregatedOrderAnnotation : IAutoAnnotation
    {
        private readonly OrderAnnotations _provider;
        private readonly List<ICommand> _commands = new List<ICommand>();

        public AggregatedOrderAnnotation(OrderAnnotations provider, DateTime point)
        {
            _provider = provider;
            Point = point;
        }

        /// <summary>
        /// Cancel commands are ignored. A later command for an order already in the list replaces
        /// the earlier one and moves to the end. For example, Create for order A followed by Modify
        /// for A leaves only the Modify.
        /// </summary>
        internal void AddCommand(ICommand command)
        {
            if (command.Type == CommandType.Cancel)
                return;
            var index = _commands.FindIndex(cmd => cmd.Order.ID == command.Order.ID);
            if (index > -1)
                _commands.RemoveAt(index);
            _commands.Add(command);
        }

        /// <summary>
        /// Commands with no version add nothing to the total.
        /// </summary>
        private int CalculateQty()
        {
            return _commands.Where(command => command.Version != null).Sum(command => command.Version.Quantity);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", Point, CalculateQty());
        }

        public DateTime Point { get; private set; }

        public double Price
        {
            get { return 0; }
        }

        /// <summary>
        /// One command is formatted by the provider. With several, the result is "quantity in
        /// count" (for example "30 in 3") when any of the Full, OrderID or Price flags is set, and
        /// otherwise just the quantity.
        /// </summary>
        public string Text
        {
            get
            {
                if (_commands.Count == 1)
                    return _provider.FormatText(_commands[0].Order, _commands[0]);
                var qty = CalculateQty();
                if (_provider.Full || _provider.OrderID || _provider.Price)
                    return string.Format("{0} in {1}", qty, _commands.Count);
                else
                    return qty.ToString();
            }
        }

        public string Tooltip
        {
            get
            {
                if (_commands.Count == 1)
                    return _provider.FormatTooltip(_commands[0].Order, _commands[0]);
                return string.Format("Multiple Orders: {0} in {1} orders", CalculateQty(), _commands.Count);
            }
        }

        /// <summary>
        /// An empty aggregate is not buy side, so it anchors to High.
        /// </summary>
        public string AnchorTo
        {
            get { return IsBuySide ? "Low" : "High"; }
        }

        public object GetTag(string name)
        {
            if (name == "Agg. Date/Time")
                return Point;
            return null;
        }

        public Color BackColor
        {
            get
            {
                Color oc = IsBuySide ? _provider.BuyColor : _provider.SellColor;
                return Color.FromArgb(192, oc);
            }
        }

        public Color ForeColor
        {
            get 
            {
                if (_commands.Count == 1)
                    return OrderAnnotation.GetForeColor(_commands[0], _provider);
                return _provider.NormalForeColor;
            }
        }

        /// <summary>
        /// A single command is drawn the same way as an OrderAnnotation for its order; otherwise
        /// the side of the first command's order sets the arrow direction.
        /// </summary>
        public Details.DrawingObject CreateContainer()
        {
            if (_commands.Count == 1)
                return OrderAnnotation.CreateContainer(Text, _commands[0].Order, _provider);
            if (String.IsNullOrEmpty(Text))
                return new OrderTriangle();
            return new OrderArrow(IsBuySide, _provider);
        }

        public IAutoAnnotationProvider Provider
        {
            get { return _provider; }
        }

        /// <summary>
        /// Checking Active first keeps _commands[0] from being read on an empty list; an empty
        /// aggregate counts as sell side.
        /// </summary>
        private bool IsBuySide { get { return Active && _commands[0].Order.Side.IsBuySide(); } }

        public bool Active{ get { return _commands.Count > 0; }}

    }

    /// <summary>
    /// Two separate order aggregates, Long and Short, for the same provider and time point.
    /// </summary>
    public class AggregatedOrderAnnotationPair
    {
        public readonly AggregatedOrderAnnotation Long;
        public readonly AggregatedOrderAnnotation Short;

        public AggregatedOrderAnnotationPair(OrderAnnotations provider, DateTime point)
        {
            Long = new AggregatedOrderAnnotation(provider, point);
            Short = new AggregatedOrderAnnotation(provider, point);
        }
    }

    /// <summary>
    /// Annotation for one fill of an order, placed at the fill's local time and price.
    /// </summary>
    public class FillAnnotation : IAutoAnnotation
    {
        private readonly OrderAnnotations _provider;
        private readonly IOrder _order;
        private readonly IFill _fill;

        public FillAnnotation(OrderAnnotations provider, IOrder order, IFill fill)
        {
            _provider = provider;
            _order = order;
            _fill = fill;
        }

        public DateTime Point
        {
            get { return _fill.Timestamp.ToLocalTime(); }
        }

        public double Price
        {
            get { return _fill.Price; }
        }

        public string Text
        {
            get { return _provider.FormatText(_fill); }
        }

        /// <summary>
        /// Same rule as the aggregated fill: anchor to Low for buys and High for sells, only when
        /// labels are shown and high/low anchoring is on.
        /// </summary>
        public string AnchorTo
        {
            get
            {
                if (!_provider.FillsAsTriangle && _provider.AnchorToHighLow && string.IsNullOrEmpty(this.Text) == false)
                {
                    return _fill.Order.Side.IsBuySide() ? "Low" : "High";
                }
                else
                    return string.Empty;
            }
        }

        public string Tooltip
        {
            get { return _provider.FormatTooltip(_fill); }
        }

        public object GetTag(string name)
        {
            if (name == "Order ID")
                return _order.ID;
            else if (name == "Fill ID")
                return _fill.ID;
            return null;
        }

        public Color BackColor
        {
            get
            {
                Color oc = _order.Side.IsBuySide() ? _provider.BuyColor : _provider.SellColor;
                return Color.FromArgb(192, oc);
            }
        }

        public Color ForeColor
        {
            get { return _provider.FillsForeColor; }
        }

        /// <summary>
        /// A labelled fill arrow gets a gray border.
        /// </summary>
        public Details.DrawingObject CreateContainer()
        {
            if (String.IsNullOrEmpty(Text))
                return new OrderTriangle();
            else
                return new OrderArrow(_order.Side.IsBuySide(), _provider) {BorderLineStyle = {Color = Color.Gray}};
        }

        public IAutoAnnotationProvider Provider
        {
            get { return _provider; }
        }
    }


    /// <summary>
    /// Annotation for one order, either at a given command or, when the command is null, at the
    /// order's current version.
    /// </summary>
    public class OrderAnnotation : IAutoAnnotation
    {
        private readonly OrderAnnotations _provider;
        private readonly IOrder _order;
        private readonly ICommand _command;

        private Details.DrawingObject _annotation;

        public OrderAnnotation(OrderAnnotations provider, IOrder order, ICommand command)
        {
            _provider = provider;
            _order = order;
            _command = command;
        }

        /// <summary>
        /// Falls back to the command of the order's current version when no command was given.
        /// </summary>
        private ICommand Command { get { return _command ?? _order.Versions.Current.Command; } }

        public DateTime Point
        {
            get
            {
                return Command.Timestamp.ToLocalTime();
            }
        }

        /// <summary>
        /// Without an explicit command: a filled order in a final state uses its average fill
        /// price. Otherwise the loop keeps the price of the last succeeded command whose version
        /// has a price. If none matches, the result is 0. With a command, the result is that
        /// version's price, or 0 when the price or the version is missing.
        /// </summary>
        public double Price
        {
            get
            {
                if (_command == null)
                {
                    double result = 0;
                    if (_order.IsFilled && _order.IsFinalState)
                    {
                        result = _order.Fills.AvgPrice;
                    }
                    else
                    {
                        foreach (var c in _order.Commands)
                        {
                            if (c.State == CommandState.Succeeded)
                            {
                                var v = c.Version;
                                if (v != null && v.Price != null)
                                    result = c.Version.Price.Value;
                            }
                        }
                    }
                    return result;
                }
                else
                {
                    if (Command.Version != null)
                    {
                        return Command.Version.Price.GetValueOrDefault();
                    }
                    return 0;
                }
            }
        }

        public string Text
        {
            get
            {
                return _provider.FormatText(_order, Command);
            }
        }

        public string Tooltip
        {
            get { return _provider.FormatTooltip(_order, Command); }
        }

        public string AnchorTo
        {
            get
            {
                if (_provider.AnchorToHighLow && string.IsNullOrEmpty(this.Text) == false)
                {
                    return _order.Side.IsBuySide() ? "Low" : "High";
                }
                else
                    return string.Empty;
            }
        }

        public Color BackColor
        {
            get 
            {
                Color oc = _order.Side.IsBuySide() ? _provider.BuyColor : _provider.SellColor;
                return Color.FromArgb(192, oc);            
            }
        }

        public Color ForeColor
        {
            get { return GetForeColor(Command, _provider); }
        }

        public IAutoAnnotationProvider Provider
        {
            get { return _provider; }
        }

        /// <summary>
        /// "Ticket#" gives the command ID only for an explicit command; an annotation built from
        /// the current version gives CommandID.Create(0).
        /// </summary>
        public object GetTag(string name)
        {
            if (name == "Order ID")
                return _order.ID;
            else if (name == "Ticket#")
                return _command != null ? Command.ID : CommandID.Create(0);
            return null;
        }

        /// <summary>
        /// Shared with AggregatedOrderAnnotation. Create, Cancel and Modify each get their own
        /// provider color, and any other command type is drawn in black.
        /// </summary>
        internal static Color GetForeColor(ICommand command, OrderAnnotations provider)
        {
            switch (command.Type)
            {
                case CommandType.Create:
                    return provider.NormalForeColor;
                case CommandType.Cancel:
                    return provider.CancelForeColor;
                case CommandType.Modify:
                    return provider.ModifyForeColor;
                default:
                    return Color.Black;
            }
        }

        /// <summary>
        /// Keeps the created object in _annotation as well as returning it.
        /// </summary>
        public Details.DrawingObject CreateContainer()
        {
            _annotation = CreateContainer(Text, _order, _provider);
            return _annotation;
        }

        /// <summary>
        /// No text gives a triangle marker; text gives an arrow pointing by the order's side.
        /// </summary>
        internal static Details.DrawingObject CreateContainer(string text, IOrder order, OrderAnnotations provider)
        {
            if (String.IsNullOrEmpty(text))
                return new OrderTriangle();
            else
                return new OrderArrow(order.Side.IsBuySide(), provider);
        }
    }

    /// <summary>
    /// Labelled arrow that ends at the annotation point and is tilted by the configured angle,
    /// which is mirrored for buys.
    /// </summary>
    public class OrderArrow : Details.Arrow
    {
        private readonly bool _buy;
        private readonly bool _autoSize;
        private readonly double _angle;

        public OrderArrow(bool buy, OrderAnnotations settings)
            : this(buy, settings.AutoSize, settings.Angle, settings.Font)
        {
        }

        /// <summary>
        /// The arrow starts inactive, uses a simple arrow style, and takes its own copy of the font
        /// from Clone.
        /// </summary>
        public OrderArrow(bool buy, bool autoSize, double angle, Details.StoredFont font)
        {
            Active = false;
            _buy = buy;
            _autoSize = autoSize;
            _angle = angle;
            Font = font.Clone();
            ArrowStyle = Details.ArrowStyle.Simple;
        }

        /// <summary>
        /// Whatever color is set, it is drawn with alpha 192.
        /// </summary>
        public override Custom.Colors.StoredColor BackColor
        {
            get
            {
                return Color.FromArgb(192, base.BackColor);
            }
            set
            {
                base.BackColor = value;
            }
        }

        protected override Details.CornerType Corners
        {
            get
            {
                return Details.CornerType.None;
            }
        }

        /// <summary>
        /// The arrow's length is its width, derived from the label size, and its thickness is the
        /// label height.
        /// </summary>
        protected override internal void Draw(Graphics g)
        {
            PointF anchorTo = One;
            // Size used when there is no text: 12 by 4.
            SizeF sz = new SizeF(12, 4);
            Details.StoredFont f = Font;
            string internalText = Text;
            if (!String.IsNullOrEmpty(Text))
            {
                if (_autoSize == true)
                {
                    // With auto size, the height becomes pixels per bar, the working area width
                    // divided by the visible bar count. For example, 800 px over 100 bars gives 8,
                    // so the font size becomes 8. Below 5 px the label is dropped and only the
                    // bare arrow is drawn.
                    sz.Height = (float)(Owner.Chart.WorkingArea.Width / Owner.Chart.AxisX.ViewSize);
                    if (sz.Height < 5)
                        internalText = null;
                    else
                        f.Size = sz.Height;
                }
                if (internalText != null)
                    sz = g.MeasureString(internalText, f);
                // The width leaves room for the head and a margin. For example, a measured label
                // of 30 by 12 gives max(30, 12) + 12 + 2 = 44.
                sz.Width = (float)Math.Max(sz.Width, sz.Height) + sz.Height + 2;
            }

            var figure = GetFigure(sz.Height, sz.Width);

            // Buys use the negated angle, so buy and sell arrows tilt in opposite vertical
            // directions.
            double angle = _buy == true ? -_angle : _angle;
            // Moves the drawing origin back from the point One by the arrow length along the
            // angle. For example, a buy at 45° with width 44 gives -45°, so X decreases by about
            // 31.1 and Y increases by about 31.1 in screen coordinates.
            anchorTo.X -= (float)(sz.Width * Math.Cos(Math.PI * angle / 180));
            anchorTo.Y -= (float)(sz.Width * Math.Sin(Math.PI * angle / 180));

            DrawFigure(g, anchorTo, figure, angle, internalText, f);
        }
    }

    /// <summary>
    /// Small filled triangle marker, used when an annotation has no text.
    /// </summary>
    public class OrderTriangle : Details.DrawingObject
    {
        private readonly bool _backDirection;

        public OrderTriangle()
            : this(false)
        {
        }

        public OrderTriangle(bool backDirection)
        {
            Active = false;
            _backDirection = backDirection;
        }

        protected override Details.CornerType Corners
        {
            get
            {
                return Details.CornerType.Point;
            }
        }

        /// <summary>
        /// Defaults to yellow. Setting a different color triggers a refresh; setting the same value
        /// does nothing.
        /// </summary>
        private Custom.Colors.StoredColor _backColor = Color.Yellow;
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DisplayName("Background")]
        [XmlSerializableAttribute()]
        [System.ComponentModel.Browsable(true)]
        public override BRIRETO.Clients.Charts.Custom.Colors.StoredColor BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    RaiseRefresh();
                }
            }
        }

        /// <summary>
        /// The color is drawn at full opacity, unlike the arrows.
        /// </summary>
        protected override internal void Draw(Graphics g)
        {
            PointF anchorTo = One;
            using (Brush bgb = new SolidBrush(Color.FromArgb(255, BackColor)))
            {
                // The tip sits on the anchor. By default the base is 5 px to the left, so the
                // triangle points right at the anchor; with backDirection the base is 5 px to the
                // right.
                int koef = (_backDirection ? 1 : -1) * 5;
                g.FillPolygon(bgb, new[]
                                       {   anchorTo, 
                                           new PointF(anchorTo.X + koef, anchorTo.Y - 5), 
                                           new PointF(anchorTo.X + koef, anchorTo.Y + 5)
                });
            }
        }
    }

    /// <summary>
    /// One stage of an order's life: the segment from one command's result to the next, or a cross
    /// when the command is a cancel.
    /// </summary>
    public class OrderStageAnnotation : IAutoAnnotation
    {
        private readonly OrderStageAnnotations _provider;
        private readonly ICommand _command;
        private readonly ICommand _nextCmd;

        public OrderStageAnnotation(OrderStageAnnotations provider, ICommand command, ICommand nextCmd)
        {
            _provider = provider;
            _command = command;
            _nextCmd = nextCmd;
        }

        public DateTime Point
        {
            get { return _command.ResultTimestamp.ToLocalTime(); }
        }

        /// <summary>
        /// The segment ends at the next command's result time. With no next command, it ends at the
        /// order's final-state time, or at the current time while the order is still live.
        /// </summary>
        public DateTime NextPoint
        {
            get 
            {
                if (_nextCmd != null)
                    return _nextCmd.ResultTimestamp.ToLocalTime();
                if (_command.Order.IsFinalState)
                    return _command.Order.States.Current.Timestamp.ToLocalTime();
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Falls back to this stage's own price when the next command has no priced version, which
        /// gives a flat segment.
        /// </summary>
        public double NextPrice
        {
            get 
            {
                if (_nextCmd == null || _nextCmd.Version == null || _nextCmd.Version.Price == null)
                    return Price;
                return _nextCmd.Version.Price.GetValueOrDefault(); 
            }
        }

        public double Price
        {
            // A cancel carries no new version, so the order's price is used instead.
            get { return _command.Type == CommandType.Cancel ? _command.Order.Price.GetValueOrDefault() : _command.Version.Price.GetValueOrDefault(); }
        }

        public string Text
        {
            get { return string.Empty; }
        }

        public string Tooltip
        {
            get { return _provider.FormatTooltip(_command.Order, _command); }
        }

        public object GetTag(string name)
        {
            return null;
        }

        public string AnchorTo
        {
            get { return string.Empty; }
        }

        public Color BackColor
        {
            get 
            {
                return _command.Order.Side.IsBuySide() ? _provider.BuyColor : _provider.SellColor;
            }
        }

        public Color ForeColor
        {
            get { return Color.Black; }
        }

        /// <summary>
        /// Cancels draw a cross; every other command type draws a line to the next point.
        /// </summary>
        public Details.DrawingObject CreateContainer()
        {
            if (_command.Type == CommandType.Cancel)
                return new OrderStageCross(_provider.LineWidth);
            return new OrderStageLine(NextPoint, NextPrice, _provider.LineWidth);
        }

        public IAutoAnnotationProvider Provider
        {
            get { return _provider; }
        }
    }

    /// <summary>
    /// X-shaped marker for a cancelled stage, red unless set otherwise.
    /// </summary>
    internal class OrderStageCross : Details.DrawingObject
    {
        private readonly int _width;

        public OrderStageCross(int width)
        {
            _width = width;
        }

        protected override internal void Draw(Graphics g)
        {
            PointF p = One;
            using (Pen bgb = new Pen(BackColor))
            {
                bgb.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                bgb.Width = _width;
                // The two diagonals span 10 by 10 px centered on the point, drawn with the
                // configured line width.
                g.DrawLine(bgb, new PointF(p.X - 5, p.Y - 5), new PointF(p.X + 5, p.Y + 5));
                g.DrawLine(bgb, new PointF(p.X + 5, p.Y - 5), new PointF(p.X - 5, p.Y + 5));
            }

        }

        private Custom.Colors.StoredColor _BackColor = Color.Red;
        public override Custom.Colors.StoredColor BackColor
        {
            get { return _BackColor; }
            set
            {
                if (_BackColor != value)
                {
                    _BackColor = value;
                    RaiseRefresh();
                }
            }
        }
    }

    /// <summary>
    /// Filled triangle with its tip on the fill point and its base 5 px to the left, red unless set
    /// otherwise.
    /// </summary>
    internal class OrderStageFill : Details.DrawingObject
    {
        protected override internal void Draw(Graphics g)
        {
            PointF anchorTo = One;
            using (Brush bgb = new SolidBrush(BackColor))
                g.FillPolygon(bgb, new[]
                                       {   anchorTo, 
                                           new PointF(anchorTo.X - 5, anchorTo.Y - 5), 
                                           new PointF(anchorTo.X - 5, anchorTo.Y + 5)
                });
        }

        private Custom.Colors.StoredColor _backColor = Color.Red;
        public override Custom.Colors.StoredColor BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    RaiseRefresh();
                }
            }
        }
    }

    /// <summary>
    /// Stage-view marker for one fill, placed at the fill's local time and price, with no text and
    /// the fill's own string as its tooltip.
    /// </summary>
    public class OrderStageFillAnnotation : IAutoAnnotation
    {
        private readonly OrderStageAnnotations _provider;
        private readonly IFill _fill;

        public OrderStageFillAnnotation(OrderStageAnnotations provider, IFill fill)
        {
            _provider = provider;
            _fill = fill;
        }

        public DateTime Point
        {
            get { return _fill.Timestamp.ToLocalTime(); }
        }

        public double Price
        {
            get { return _fill.Price; }
        }

        public string Text
        {
            get { return string.Empty; }
        }

        public string Tooltip
        {
            get { return _fill.ToString(); }
        }

        public object GetTag(string name)
        {
            return null;
        }

        public string AnchorTo
        {
            get { return string.Empty; }
        }

        public Color BackColor
        {
            get 
            {
                return _fill.Order.Side.IsBuySide() ? _provider.BuyColor : _provider.SellColor;
            }
        }

        public Color ForeColor
        {
            get { return Color.Black; }
        }

        public Details.DrawingObject CreateContainer()
        {
            return new OrderStageFill();
        }

        public IAutoAnnotationProvider Provider
        {
            get { return _provider; }
        }
    }
}
