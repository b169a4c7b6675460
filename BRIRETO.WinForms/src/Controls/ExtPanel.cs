/*
 * Paints the panel border in one of several styles: Fixed3d hands over to the native Panel border,
 * FixedSingle draws a line on each side set in BorderStyleSides, and Rich3d fills four gradient
 * trapezoids shaded from BackColor. Each property setter calls UpdateAllDrawingParams to recompute
 * the shades, brushes and pen and repaint; OnResize rebuilds only the right and bottom brushes,
 * whose rectangles depend on the size. Drawing happens in OnPaintBackground.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls
{
    public class ExtPanel : Panel
    {
        ExtBorderStyle _borderStyle;
        ExtBorderStyleSides _borderStyleSides;

        float _borderWidth = 1.0f;

        Color _light;
        Color _dark;
        Color _darkDark;
        Color _borderColor = Color.Black;

        /// <summary>
        /// Matches the default black colour and width 1 until a setter builds a pen from
        /// BorderColor and BorderWidth.
        /// </summary>
        Pen _singleBorderPen = Pens.Black;

        /// <summary>
        /// Null until a property setter runs; setting BorderStyleEx to Rich3d builds all four
        /// before the first paint in that style.
        /// </summary>
        LinearGradientBrush _brushTop;
        LinearGradientBrush _brushLeft;
        LinearGradientBrush _brushRight;
        LinearGradientBrush _brushBottom;

        public ExtPanel()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public float BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                // An unchanged value does nothing; otherwise anything below 1, such as 0.5, throws
                // before any state changes.
                if (_borderWidth != value)
                {
                    if (value < 1) throw new System.ArgumentException();

                    _borderWidth = value;
                    UpdateAllDrawingParams();
                }
            }
        }

        public ExtBorderStyle BorderStyleEx
        {
            get { return _borderStyle; }
            set
            {
                _borderStyle = value;

                // Only Fixed3d uses the native border; the painted styles turn it off so the two
                // are not drawn together.
                if (value == ExtBorderStyle.Fixed3d)
                {
                    BorderStyle = BorderStyle.Fixed3D;
                }
                else
                {
                    BorderStyle = BorderStyle.None;
                }

                UpdateAllDrawingParams();
            }
        }

        public ExtBorderStyleSides BorderStyleSides
        {
            get { return _borderStyleSides; }
            set
            {
                _borderStyleSides = value;
                UpdateAllDrawingParams();
            }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                UpdateAllDrawingParams();
            }
        }

        /// <summary>
        /// Overridden because every gradient and shade is derived from BackColor and must be
        /// rebuilt when it changes.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                UpdateAllDrawingParams();
            }
        }

        protected void UpdateAllDrawingParams()
        {
            UpdateColors();
            UpdateFixedSizeBrushes();  //top left
            UpdateResizableBrushes();  //right bottom
            UpdatePens();              //single
            Invalidate(false);         //to delete artifacts
        }

        void UpdatePens()
        {
            if (_singleBorderPen != Pens.Black) _singleBorderPen.Dispose();
            _singleBorderPen = new Pen(BorderColor, BorderWidth);
        }

        void UpdateResizableBrushes()
        {
            // A BorderWidth square at the right edge, e.g. x = 195.9 for Width 200 and BorderWidth
            // 4; the gradient repeats outside this rectangle, so its position lines the colour run
            // up with the right border strip.
            RectangleF rect = new RectangleF(
                Width - BorderWidth - .1f, //occures graphic artifact while resizing
                0,
                BorderWidth,
                BorderWidth);
            if (_brushRight != null) _brushRight.Dispose();
            _brushRight = new LinearGradientBrush(
                rect,
                BackColor,
                _dark,
                LinearGradientMode.Horizontal);

            rect = new RectangleF(
                0,
                Height - BorderWidth - .1f, //occures graphic artifact while resizing
                BorderWidth,
                BorderWidth);
            if (_brushBottom != null) _brushBottom.Dispose();
            _brushBottom = new LinearGradientBrush(
                rect,
                BackColor,
                _darkDark,
                LinearGradientMode.Vertical);
        }

        /// <summary>
        /// Top and left brushes start at the origin, so they don't depend on size and OnResize
        /// leaves them alone.
        /// </summary>
        void UpdateFixedSizeBrushes()
        {
            RectangleF rect = new RectangleF(
                0,
                0,
                BorderWidth,
                BorderWidth);

            if (_brushTop != null) _brushTop.Dispose();
            _brushTop = new LinearGradientBrush(
                rect,
                _light,
                BackColor,
                LinearGradientMode.Vertical);

            if (_brushLeft != null) _brushLeft.Dispose();
            _brushLeft = new LinearGradientBrush(
                rect,
                _light,
                BackColor,
                LinearGradientMode.Horizontal);
        }

        void UpdateColors()
        {
            // Light for top and left, dark for right and darkest for bottom give the raised look
            // of Rich3d.
            _light = ControlPaint.LightLight(BackColor);
            _dark = ControlPaint.Dark(BackColor);
            _darkDark = ControlPaint.DarkDark(BackColor);
        }

        protected override void OnResize(System.EventArgs eventargs)
        {
            // Rebuilt before the base call so the repaint that ResizeRedraw requests uses brushes
            // for the new size.
            UpdateResizableBrushes();
            base.OnResize(eventargs);
        }

        /// <summary>
        /// Takes x, y pairs and joins each point to the next; eight values make four points, lines
        /// are added for i = 0, 2 and 4, and CloseFigure adds the last side back to the first
        /// point.
        /// </summary>
        GraphicsPath GetLinearPath(params float[] pts)
        {
            var path = new GraphicsPath();

            for (var i = 0; i < pts.Length - 2; i += 2)
            {
                path.AddLine(pts[i], pts[i + 1], pts[i + 2], pts[i + 3]);
            }

            path.CloseFigure();

            return path;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The base fills the background first, so the border is drawn over it and under any
            // child controls.
            base.OnPaintBackground(e);

            if (BorderStyleEx == ExtBorderStyle.Rich3d) DrawRichBorder(e.Graphics);
            if (BorderStyleEx == ExtBorderStyle.FixedSingle) DrawSingleborder(e.Graphics);
        }

        private void DrawSingleborder(Graphics g)
        {
            if ((BorderStyleSides & ExtBorderStyleSides.Top) == ExtBorderStyleSides.Top)
            {
                g.DrawLine(_singleBorderPen, 0, 0, Width - 1, 0);
            }

            if ((BorderStyleSides & ExtBorderStyleSides.Bottom) == ExtBorderStyleSides.Bottom)
            {
                g.DrawLine(_singleBorderPen, 0, Height - 1, Width - 1, Height - 1);
            }

            if ((BorderStyleSides & ExtBorderStyleSides.Right) == ExtBorderStyleSides.Right)
            {
                g.DrawLine(_singleBorderPen, Width - 1, 0, Width - 1, Height - 1);
            }

            if ((BorderStyleSides & ExtBorderStyleSides.Left) == ExtBorderStyleSides.Left)
            {
                g.DrawLine(_singleBorderPen, 0, 0, 0, Height - 1);
            }
        }

        private void DrawRichBorder(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The rectangle runs from -1 to Width across and -1 to Height down, one pixel past
            // each edge.
            RectangleF rect = new RectangleF(-1, -1, Width + 1, Height + 1);

            // Each side is a trapezoid from its two outer corners to points BorderWidth in along
            // the diagonal, so neighbouring sides meet in mitred corners; e.g. with Width 200 and
            // BorderWidth 4 the top runs (-1,-1), (200,-1), (196,3), (3,3).
            var offset = BorderWidth;

            using (var path = GetLinearPath(rect.X, rect.Y, rect.Right, rect.Top, rect.Right - offset, rect.Top + offset, rect.X + offset, rect.Y + offset)) g.FillPath(_brushTop, path);
            using (var path = GetLinearPath(rect.Right, rect.Top, rect.Right, rect.Bottom, rect.Right - offset, rect.Bottom - offset, rect.Right - offset, rect.Top + offset)) g.FillPath(_brushRight, path);
            using (var path = GetLinearPath(rect.Right, rect.Bottom, rect.Left, rect.Bottom, rect.Left + offset, rect.Bottom - offset, rect.Right - offset, rect.Bottom - offset)) g.FillPath(_brushBottom, path);
            using (var path = GetLinearPath(rect.Left, rect.Bottom, rect.Left, rect.Top, rect.Left + offset, rect.Top + offset, rect.Left + offset, rect.Bottom - offset)) g.FillPath(_brushLeft, path);
        }
    }
}
