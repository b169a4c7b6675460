/*
 * Paints a panel background as a rectangle or a rounded rectangle, filled and bordered, with a
 * vertical two-color gradient when the two background colors differ. Each property setter stores
 * its value and invalidates. The next OnPaintBackground then rebuilds the fill brush through
 * UpdateColor. It then either fills and strokes the plain bounds or builds a rounded path through
 * GetBackGroundShape and GetRoundedRect.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls
{
    public class SmoothPanel : Panel
    {
        private float _radius = 5;
        private Pen _borderPen = new Pen(Color.Gray, 2);
        private Color _backColor = Color.LightGray;
        private Color _backColor2 = Color.White;
        /// <summary>
        /// The fill brush is either the shared _backSolidBrush or a gradient brush that UpdateColor
        /// creates and owns.
        /// </summary>
        Brush _backBrush;
        /// <summary>
        /// This brush is only created in the BackgroundColor setter, so it stays null until that
        /// property is assigned; a paint that falls back to it before then skips the fill.
        /// </summary>
        SolidBrush _backSolidBrush;

        public SmoothPanel()
        {
            DoubleBuffered = true;
        }

        [System.ComponentModel.Browsable(false)]
        public virtual Pen BorderPen { get => _borderPen; set { _borderPen = value; Invalidate(false); } }
        public virtual Color BackgroundColor { get => _backColor; set { _backColor = value; _backSolidBrush = new SolidBrush(value); Invalidate(false); } }
        public virtual Color BackgroundColor2 { get => _backColor2; set { _backColor2 = value; Invalidate(false); } }


        public virtual Color BorderColor { get => BorderPen.Color; set { BorderPen.Color = value; Invalidate(false); } }
        public virtual float Radius { get => _radius; set { _radius = value; Invalidate(false); } }
        public virtual float BorderWidth { get { return BorderPen.Width; } set { BorderPen.Width = value; Invalidate(false); } }

        protected void UpdateColor()
        {
            // The solid brush is reused across paints, so only a previous gradient brush is
            // disposed.
            if (_backBrush != _backSolidBrush)
                _backBrush?.Dispose();
            // A gradient needs a non-empty rectangle; equal colors or a zero width or height fall
            // back to the solid brush.
            if (BackgroundColor != BackgroundColor2 && DisplayRectangle.Width > 0 && DisplayRectangle.Height > 0)
            {
                _backBrush = new LinearGradientBrush(DisplayRectangle, BackgroundColor, BackgroundColor2, LinearGradientMode.Vertical);
            }
            else
                _backBrush = _backSolidBrush;
        }


        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            Invalidate(false);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // The brush is rebuilt on each paint because the gradient is bound to the current
            // DisplayRectangle.
            UpdateColor();
            var graphics = e.Graphics;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // With zero radius the plain bounds are drawn, and the border is skipped for a zero or
            // negative width.
            if (Radius == 0)
            {
                if (_backBrush != null)
                    graphics.FillRectangle(_backBrush, 0, 0, Width, Height);

                if (BorderPen != null && BorderWidth > 0)
                    graphics.DrawRectangle(BorderPen, 0, 0, Width, Height);
            }
            else
            {
                using (var shape = GetBackGroundShape())
                {
                    if (_backBrush != null)
                        graphics.FillPath(_backBrush, shape);

                    if (BorderPen != null)
                        graphics.DrawPath(BorderPen, shape);
                }
            }
        }



        /// <summary>
        /// The path is inset by half the pen width so the centered stroke stays inside the control;
        /// for Width 100 and a 2-pixel pen it starts at x 1 with width 97.
        /// </summary>
        protected virtual GraphicsPath GetBackGroundShape()
        {
            return GetRoundedRect((BorderPen.Width / 2), BorderPen.Width / 2, Width - BorderPen.Width - 1, Height - BorderPen.Width - 1, Radius);
        }


        private static GraphicsPath GetRoundedRect(RectangleF rect, float radius)
        {
            return GetRoundedRect(rect.X, rect.Y, rect.Width, rect.Height, radius);
        }
        private static GraphicsPath GetRoundedRect(float x, float y, float width, float height, float radius)
        {
            // A non-positive radius is clamped to a tiny value, since zero-size arcs cannot form
            // the corners.
            if (radius <= 0) { radius = 0.1f; }

            GraphicsPath gp = new GraphicsPath();
            float r2 = radius * 2;
            // Each corner is a quarter arc in a square of side 2·radius, added clockwise from the
            // top-left; with width 100 and radius 5 the top-right arc starts at x + 90.
            gp.AddArc(x, y, r2, r2, 180, 90);
            gp.AddArc(x + width - r2, y, r2, r2, 270, 90);
            gp.AddArc(x + width - r2, y + height - r2, r2, r2, 0, 90);
            gp.AddArc(x, y + height - r2, r2, r2, 90, 90);
            gp.CloseFigure();

            return gp;
        }
    }
}
