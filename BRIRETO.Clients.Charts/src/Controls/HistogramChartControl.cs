/*
 * A side panel beside a chart that draws, for each profile source whose histogram axis matches
 * this panel's side, a horizontal volume-per-price histogram lined up with that source's price
 * axis. Initialize must run first: it links the chart and subscribes to the chart's paint event
 * and the client's histogram event, and both of these trigger repaints. Mouse moves or left
 * clicks, depending on the crosshair mode, set the chart area's horizontal cursor, which the next
 * paint shows with the volume at that price. Empty reports whether the last paint drew anything.
 */
using Tools = BRIRETO.Clients.Charts.Utils.Tools;
using BRIRETO.Clients.WinForms.Classes.Global;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Controls
{
    public class HistogramChartControl : UserControl
    {
        /// <summary>
        /// Written by OnPaint. It is true when there is no chart, the connection is closed, or no
        /// source uses this axis. It is false once any matching source is handed to DrawHistogram,
        /// even if that source then draws nothing.
        /// </summary>
        public bool Empty;

        private Chart.ChartControl _chartControl;
        /// <summary>
        /// Left puts bars against the right edge, growing leftward, and reads the area's AxisY2;
        /// Right grows bars from x = 0 and uses AxisY.
        /// </summary>
        private AxisType _axisType;
        private System.ComponentModel.IContainer components;

        public HistogramChartControl()
        {
            InitializeComponent();

            DoubleBuffered = true;
        }

        private ITalriTia Client
        {
            get { return Global.Client; }

        }

        /// <summary>
        /// Precondition for the mouse handlers, which dereference _chartControl without a check.
        /// Each call adds the handlers again, so calling twice makes every event invalidate twice.
        /// </summary>
        public void Initialize(Chart.ChartControl chartControl, AxisType axisType)
        {
            _chartControl = chartControl;
            _axisType = axisType;

            chartControl.CustomPaint += ChartControl_CustomPaint;
            Client.Subscriptions.Histogram.HistogramReceived += TalriTia_OnHistogramReceived;
            Client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
        }

        private void TalriTia_OnDisconnected(ITalriTia a, DisconnectedEventArgs _)
        {
        }

        /// <summary>
        /// Repaints for any received histogram, whatever its contract, because the paint pass
        /// rereads every source.
        /// </summary>
        private void TalriTia_OnHistogramReceived(ITalriTia a, HistogramReceivedEventArgs _)
        {
            Invalidate();
        }

        /// <summary>
        /// Repainting after each quick pass of the chart keeps the bars on the chart's current axis
        /// range while it scrolls or zooms.
        /// </summary>
        private void ChartControl_CustomPaint(object sender, CustomPaintArgs e)
        {
            if (e.Stage == PaintStage.PostQuick)
            {
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Mouse and Sticky follow the pointer; Free and StickyClick move the cursor only on a
            // left-button release (OnMouseUp).
            if (_chartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.Mouse || _chartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.Sticky)
            {
                UpdateCursor(e, _chartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.Sticky);
            }
        }

        /// <summary>
        /// Locates the chart area by pairing this panel's Y with an X one pixel inside the chart,
        /// so it relies on both controls sharing vertical coordinates. With snapping, for example,
        /// MinStep 0.25 and value 100.37 give 401.48, which rounds to 401 and yields 100.25.
        /// </summary>
        private void UpdateCursor(MouseEventArgs e, bool Sticky)
        {
            Area area = _chartControl.FindArea(new Point(_chartControl.WorkingArea.X + 1, e.Y));
            if (area != null)
            {
                AxisY axis = _axisType == AxisType.Left ? area.AxisY2 : area.AxisY;
                double coordinate = axis.PixelsToValue(e.Location.Y);
                // The zero check avoids dividing by a zero step, which would give NaN or infinity.
                if (Sticky && axis.MinStep != 0)
                {
                    coordinate = Math.Round(coordinate / axis.MinStep) * axis.MinStep;
                }
                area.CursorY.Position = coordinate;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                if (_chartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.Free || _chartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.StickyClick)
                {
                    UpdateCursor(e, _chartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.StickyClick);
                }
            }
        }

        /// <summary>
        /// The profile's colour is applied before every background paint. Before Initialize the
        /// control keeps its default colour.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (_chartControl != null)
            {
                BackColor = _chartControl.CurrentProfile.HistogramBackColor;
            }
            base.OnPaintBackground(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Empty = false;
            if (_chartControl == null || Client.Connection.Aggregate.IsClosed)
            {
                Empty = true;
                base.OnPaint(e);
                return;
            }

            // The outer save ensures no transform or clip changed while drawing one source leaks
            // into the next paint.
            var GraphicsState = e.Graphics.Save();
            try
            {
                Empty = true;
                foreach (var sts in _chartControl.CurrentProfile.Sources)
                {
                    if (sts.HistogramAxis == _axisType)
                    {
                        DrawHistogram(e.Graphics, sts);
                        Empty = false;
                    }
                }
            }
            finally
            {
                e.Graphics.Restore(GraphicsState);
            }
        }

        /// <summary>
        /// The client rectangle inset by one pixel on each side; a 100 by 300 client gives (1, 1,
        /// 98, 298), so Right is 99.
        /// </summary>
        private RectangleF WorkingArea
        {
            get { return new RectangleF(1, 1, ClientSize.Width - 2, ClientSize.Height - 2); }
        }

        /// <summary>
        /// Skips sources with no contract info. It shifts the origin to the area's top, scales
        /// every volume against the largest, and draws one bar per tick inside the axis range. It
        /// then draws optional counts, row separators and the crosshair readout, and restores the
        /// graphics state in finally.
        /// </summary>
        private void DrawHistogram(Graphics Graphics, HistoryTimeSeries sts)
        {
            if (!sts.IsContractInfoAvailable)
            {
                return;
            }

            Area area = sts.MainSeries.AssignedArea;
            AxisY axis = sts.MainSeries.AxisY;

            GraphicsState GraphicsState = Graphics.Save();
            Font font = _chartControl.CurrentProfile.HistogramNumbersFont;
            Color c = sts.HistogramNumbersColor;
            HistogramNumberAlignment alignment = _chartControl.CurrentProfile.HistogramNumberAlignment;
            // Transparent means no explicit colour, so one is derived with MixColor. Nearest and
            // Opposite use weight 3 with the arguments swapped; Center uses weight 1.
            if (c == Color.Transparent)
            {
                const int alphaCentered = 1;
                const int alphaOpposite = 3;
                if (alignment == HistogramNumberAlignment.Nearest)
                {
                    c = Tools.MixColor(BackColor, sts.HistogramColor, alphaOpposite);
                }
                else if (alignment == HistogramNumberAlignment.Opposite)
                {
                    c = Tools.MixColor(sts.HistogramColor, BackColor, alphaOpposite);
                }
                else
                {
                    c = Tools.MixColor(sts.HistogramColor, BackColor, alphaCentered);
                }
            }
            Brush brush = new SolidBrush(c);
            try
            {
                // From here on, x = 0 is the working area's left edge and y = 0 is the top of the
                // source's chart area.
                Graphics.TranslateTransform(WorkingArea.Left, area.Bounds.Top);

                var contractInfo = (sts.ContractInfo as ContractInfo).Contract;

                var histogram = contractInfo.Histogram;
                // While no histogram has arrived, a localized loading text is drawn instead; the
                // finally block still frees the brush and restores the state.
                if (histogram == null || histogram.Count == 0)
                {
                    using (Brush txtbrush = new SolidBrush(c))
                    {
                        String str = Resources.Localize("Loading...");
                        Graphics.DrawString(str, _chartControl.CurrentProfile.Grid.LabelFont, txtbrush, new PointF(2, 2));
                    }
                    return;
                }

                // The largest volume spans the full width. With width 98 and MaxVolume 490, factor
                // is 0.2, so a volume of 245 draws 49 px.
                float factor = 1.0f * WorkingArea.Width / histogram.MaxVolume;
                // Pixel height of one tick, rounded up: a tick spanning 6.3 px gives 7.
                float h = (float)Math.Ceiling(Math.Abs(axis.ValueToPixelsDelta(contractInfo.TickSize)));
                // float.MaxValue when numbers are turned off, so the test below always drops the
                // font.
                float fontz = _chartControl.CurrentProfile.ShowHistogramNumbers ? Graphics.MeasureString("1", font).Height : float.MaxValue;
                // Numbers need the row minus a 2 px gap to hold the text. With h = 14 and a text
                // height of 12, 12 < 12 is false, so numbers are shown.
                if (h - 2 < fontz)
                {
                    font = null; // no numbers
                }
                // Rows under 8 px without numbers use the full tick height over the area's Y grid.
                // Other rows lose 2 px as a gap, and separators are drawn after the bars.
                bool thin_histogram = h < 8 && font == null;
                if (thin_histogram)
                {
                    area.DrawGridY(Graphics, WorkingArea.Width);
                }
                else
                {
                    h = h - 2;
                }
                
                Pen p = _chartControl.CurrentProfile.Grid.Grid.Pen;
                using (Pen pen = new Pen(sts.HistogramColor, h))
                {
                    // Assumes prices ascend. The loop stops at the first price at or above the
                    // maximum and skips prices outside the range or equal to the minimum, so
                    // prices on either bound are never drawn.
                    for (int i = 0; i < histogram.Count; i++)
                    {
                        float price = histogram.GetPriceAt(i);
                        if (price > axis.Maximum) break; // already sorted!
                        if (GFTools.EqualDouble(price, axis.Maximum)) break;
                        if (!axis.Inside(price) || GFTools.EqualDouble(price, axis.Minimum)) continue;

                        int volume = histogram.GetVolumeAt(i);
                        PointF A = new PointF(0, axis.ValueToPixels(price));
                        PointF B = new PointF(volume * factor, A.Y);                        
                        if (_axisType == AxisType.Left)
                        {
                            A.X = WorkingArea.Right - WorkingArea.Left;
                            B.X = A.X - (volume * factor);
                        }
                        Graphics.DrawLine(pen, A, B);

                        if (font == null)
                        {
                            continue;
                        }

                        // Default x = 0; Center centres the text on WorkingArea.Right, so a 20 px
                        // label gives (99 - 20) / 2 = 39.5. The two far-edge cases right-align the
                        // text against the working width.
                        float pos = 0;
                        // Centres the text vertically on the bar's line.
                        float y = A.Y - fontz / 2;                        
                        float h2 = Graphics.MeasureString(volume.ToString(), font).Width;
                        if (alignment == HistogramNumberAlignment.Center)
                        {
                            pos = (WorkingArea.Right - h2) / 2;
                        }
                        else if (alignment == HistogramNumberAlignment.Nearest && _axisType == AxisType.Left
                            || alignment == HistogramNumberAlignment.Opposite && _axisType == AxisType.Right)
                        {
                            pos = WorkingArea.Right - WorkingArea.Left - h2;
                        }
                        Graphics.DrawString(volume.ToString(), font, brush, pos, y);
                    }
                }
                
                // Separators sit half a row above each tick from Minimum up to Maximum inclusive,
                // so they fall in the 2 px gaps between bars.
                if (!thin_histogram)
                {
                    double pos = axis.Minimum;
                    while (pos <= axis.Maximum)
                    {
                        float y = axis.ValueToPixels(pos) - h / 2;
                        Graphics.DrawLine(p, 0, y, WorkingArea.Width, y);
                        pos = pos + contractInfo.TickSize;
                    }
                }

                // For the left panel the cursor value is mapped through pixels onto AxisY2 before
                // the lookup. A positive volume is drawn as a runner label at the cursor;
                // otherwise only the cursor line is drawn.
                if (_chartControl.CurrentProfile.CrosshairOnMouse != CrosshairOnMouse.None)
                {
                    float y = (float)area.CursorY.Position;
                    if (_axisType == AxisType.Left)
                    {
                        y = (float)area.AxisY2.PixelsToValue(area.AxisY.ValueToPixels(y) + area.PhysicalY);
                    }
                    int volume = histogram.GetVolumeAtPrice(y);
                    if (volume > 0)
                    {
                        area.DrawRunner(Graphics, area.CursorY.Position, area.CursorY.Style.Color, area.CursorY.Style.Style, new ColoredText[] { new ColoredText(volume.ToString(), area.CursorY.Style.Color) }, _chartControl.CurrentProfile.GridAxisFont, true, AxisType.Right, TradeMode.TextAlignment.Left);
                    }
                    else
                    {
                        area.CursorY.Draw(Graphics, WorkingArea.Width);
                    }
                }
            }
            finally
            {
                brush.Dispose();
                Graphics.Restore(GraphicsState);
            }
        }

        /// <summary>
        /// Removes the client handlers so the client's events stop invalidating a disposed control.
        /// This runs whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (Client != null)
            {
                Client.Subscriptions.Histogram.HistogramReceived -= TalriTia_OnHistogramReceived;
                Client.Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistogramChartControl));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "HistogramChartControl";
            ResumeLayout(false);
        }

        #endregion
    }
}
