using System;
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    public abstract partial class ChartStyle : ICloneable, IDisposable
    {
        protected ChartStyle(ChartStyleType chartStyleType)
        {
            ChartStyleType = chartStyleType;
        }

        /// <summary>
        /// This parameter will return the current display name of the chart style.
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// This parameter indicates if transparent colors should be rendered when drawn on a chart.
        /// </summary>
        public abstract bool IsTransparent { get; }

        /// <summary>
        /// This parameter represents the bar width in the platform chart UI (is proportional to the Bars Interval size in pixels) when plotting chart data.
        /// </summary>
        public int BarWidthUI { get; set; }

        /// <summary>
        /// This parameter represents the bar width in either pixels (value greater than 1) or as a percentage of bars interval 
        /// when plotting. A calculated value of zero or less will result that no bar plot will be plotted for the historical chart data 
        /// (recommended min value is 1). Negative values can be used to deteremine autocalcuted chart bar widths based upon bar intervals on screen.
        /// </summary>
        public double BarWidth { get; set; }

        /// <summary>
        /// This parameter returns the type of chart style it is.
        /// </summary>
        public ChartStyleType ChartStyleType { get; set; }

        /// <summary>
        /// This parameter is used to set a down value bar color and get an up value bar color when
        /// plotting the chart data using the chart style.
        /// </summary>
        public virtual Color DownColor { get; set; }

        /// <summary>
        /// This parameter represents the pen of the billboard object delineating its border.
        /// </summary>
        public Pen Pen { get; set; }

        /// <summary>
        /// This parameter represents a second pen of the billboard object to further stylize.
        /// </summary>
        public Pen Pen2 { get; set; }

        /// <summary>
        /// This parameter is used to set an up value bar color and get an up value bar color when
        /// plotting the chart data using the chart style.
        /// </summary>
        public virtual Color UpColor { get; set; }

        public abstract object Clone();

        public abstract int GetBarPaintWidth(int barWidth);

        public abstract void PaintBars(ChartControl chartControl, Graphics graphics, Bars bars, int panelIdx, int fromIdx, int toIdx, Rectangle bounds, double max, double min);
    }
}
