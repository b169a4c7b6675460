/*
 * A fillable shape drawn inside its Bounds with an outline. Draw turns BackColor and the
 * transparency percentage into a translucent solid brush and passes it to the virtual DrawShape,
 * which fills and outlines a rectangle or an ellipse according to shapeType. Draw then paints the
 * corner handles on top. The border properties write through to BorderLineStyle, whose pen
 * DrawShape uses, and each setter repaints through RaiseRefresh.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using BRIRETO.Clients.Charts.Custom.Colors;

namespace BRIRETO.Clients.Charts.Details.Shapes
{
    using Lines;
    using System.ComponentModel;
    using System.Drawing.Design;
    using BRIRETO.WinForms.Classes;

    public class DTShape : DrawingObject
    {
        protected ShapeType shapeType;

        [XmlSerializable]
        public LineProperties BorderLineStyle = new LineProperties();

        private StoredColor _BodyColor = Color.Blue;
        /// <summary>
        /// Share of the fill that is see-through, as a percentage that the setter keeps within 0 to
        /// 100.
        /// </summary>
        private int _Transparency = 90;

        public DTShape(ShapeType type)
        {
            shapeType = type;
        }

        [Editor(typeof(LineWidthEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(LineWidthConverter))]
        [Category("Border Line")]
        [DisplayName("Width")]
        public int BorderWidth
        {
            get { return BorderLineStyle.Width; }
            // Unlike BackColor and Transparency, the border setters repaint even when the value is
            // unchanged.
            set
            {
                BorderLineStyle.Width = value;
                RaiseRefresh();
            }
        }

        [Editor(typeof(LineStyleEditor), typeof(UITypeEditor))]
        [Category("Border Line")]
        [DisplayName("Style")]
        [TypeConverter(typeof(DashStyleConverter))]
        public DashStyle BorderDashStyle
        {
            get { return BorderLineStyle.Style; }
            set
            {
                BorderLineStyle.Style = value;
                RaiseRefresh();
            }
        }

        [Category("Border Line")]
        public Color BorderColor
        {
            get { return BorderLineStyle.Color; }
            set
            {
                BorderLineStyle.Color = value;
                RaiseRefresh();
            }
        }

        [Category("Appearance")]
        [DisplayName("Background")]
        [XmlSerializable]
        [Browsable(true)]
        public override StoredColor BackColor
        {
            get { return _BodyColor; }
            set
            {
                if (_BodyColor != value)
                {
                    _BodyColor = value;
                    RaiseRefresh();
                }
            }
        }

        public override bool Edit()
        {
            return false;
        }

        [Category("Appearance")]
        [DisplayName("Transparency, %")]
        [XmlSerializable]
        public int Transparency
        {
            get { return _Transparency; }
            set
            {
                if (_Transparency != value)
                {
                    // A value outside 0 to 100 is dropped without notice, and the old value is
                    // kept.
                    if (value >= 0 && value <= 100)
                    {
                        _Transparency = value;
                        RaiseRefresh();
                    }
                }
            }
        }

        /// <summary>
        /// Maps transparency to a 0-255 alpha with truncation: 0 gives 255, 100 gives 0, and the
        /// default 90 gives 10 × 2.55 = 25.5, which is stored as 25.
        /// </summary>
        private int BackgroundAlpha
        {
            get { return (int) ((100 - Transparency)*((double) 255/(double) 100)); }
        }

        protected override CornerType Corners
        {
            get { return CornerType.Rectangle; }
        }

        protected internal override bool OnScreen
        {
            get { return Owner != null && Owner.ClientBounds.IntersectsWith(Bounds); }
        }

        protected virtual void DrawShape(Graphics g, Brush brush)
        {
            // Shape types other than Rectangle and Ellipse draw nothing here. DTRectangle
            // overrides this method for its stretched modes.
            switch (shapeType)
            {
                case ShapeType.Rectangle:
                    g.FillRectangle(brush, Bounds);
                    g.DrawRectangle(BorderLineStyle.Pen, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
                    break;
                case ShapeType.Ellipse:
                    g.FillEllipse(brush, Bounds);
                    g.DrawEllipse(BorderLineStyle.Pen, Bounds);
                    break;
            }
        }

        protected internal override void Draw(Graphics g)
        {
            // The brush is disposed right after DrawShape returns, so overrides must not keep a
            // reference to it.
            using (Brush myBrush = new SolidBrush(
                Color.FromArgb(BackgroundAlpha, (Color) BackColor)))
            {
                DrawShape(g, myBrush);
            }

            // The corners are drawn after the body so that the handles stay visible over the fill.
            DrawCorners(g);
        }
    }
}
