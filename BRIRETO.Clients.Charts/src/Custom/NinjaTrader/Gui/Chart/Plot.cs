using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Design;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    [TypeConverter]
    [Description]
    public class Plot : ICloneable
    {
        internal static string DefaultPlotName = "Plot";
        private static PlotStyle DefaultPlotStyle = PlotStyle.Line;
        private static System.Drawing.Color DefaultPlotColor = System.Drawing.Color.Black;
        public static Plot DefaultStyle = new Plot(System.Drawing.Color.Black, PlotStyle.Line, DefaultPlotName);

        /// <summary>
        /// 
        /// If the object is used on a chart, defines the maximum allowable value for the data series the chart is utilizing.
        /// </summary>
        public double Max { get; set; }

        /// <summary>
        /// 
        /// If the object is used on a chart, defines the mininum allowable value for the data series the chart is utilizing.
        /// </summary>
        public double Min { get; set; }

        /// <summary>
        /// 
        /// This parameter represents the plot name or label displayed, in the platform's "Data Box", the Plots & Lines tab of the Indicator Settings window and for the indicator plot when indicator publishes its value to other Indicators. Also, when the indicator plot is not visually hidden, this name is shown in the charts price axis for the indicator.
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// 
        /// This parameter represents the color and styling of the plot pen to draw the plot line with. To further configure the plot pen capital styles, use the  Pen.StartCap  and  Pen.EndCap  properties.
        /// </summary>
        public virtual System.Drawing.Pen Pen { get; set; }

        public SerializablePen PenSerializable { get; set; }

        /// <summary>
        /// 
        /// This parameter represents the plot drawing style to use while rendering the plot data. This property is not effective to BarSeries rendering.
        /// </summary>
        public virtual PlotStyle PlotStyle { get; set; }

        public Plot() : this(DefaultPlotColor, DefaultPlotName)
        { }

        public Plot(System.Drawing.Color color, string name) : this(new System.Drawing.Pen(color), DefaultPlotStyle, name) { }

        public Plot(System.Drawing.Pen pen, string name) : this(pen, DefaultPlotStyle, name) { }

        public Plot(System.Drawing.Color color, PlotStyle plotStyle, string name) : this(new System.Drawing.Pen(color), plotStyle, name) { }

        public Plot(System.Drawing.Pen pen, PlotStyle plotStyle, string name)
        {
            Pen = pen;
            PlotStyle = plotStyle;
            Name = name;
            Min = double.MinValue;
            Max = double.MaxValue;
        }

        public object Clone()
        {
            return new Plot((System.Drawing.Pen) this.Pen.Clone(), this.PlotStyle, this.Name) { Min = this.Min, Max = this.Max };
        }

        public void Dispose()
        {
            Pen.Dispose();
        }

        internal Charts.Details.ChartStyle CreateChartStyle()
        {
            return new Charts.Details.ChartStyle(GetSeriesChartType(PlotStyle), Pen.Color, (int) Pen.Width, Pen.DashStyle);
        }

        internal static Charts.Details.SeriesChartType GetSeriesChartType(PlotStyle PlotStyle)
        {
            switch (PlotStyle)
            {
                case PlotStyle.Bar:
                    return Charts.Details.SeriesChartType.Column;
                case PlotStyle.Dot:
                    return Charts.Details.SeriesChartType.Point;
                default:
                    return Charts.Details.SeriesChartType.Line;
            }
        }
    }

    internal class TORLAFENPlot : Plot
    {
        private readonly Charts.Details.DataSeries series;

        public override string Name
        {
            get { return series.Name; }
            set
            {
                if(series == null) return;
                series.Name = value;
            }
        }

        public override System.Drawing.Pen Pen
        {
            get { return series.Style.Pen; }
            set
            {
                if (series == null) return;
                Charts.Details.ChartStyle style = series.Style;
                style.Color = value.Color;
                style.Width = (int) value.Width;
                style.StartCap = value.StartCap;
                style.EndCap = value.EndCap;
                style.Style = value.DashStyle;
            }
        }

        public override PlotStyle PlotStyle
        {
            get
            {
                switch (series.Style.ChartType)
                {
                    case Charts.Details.SeriesChartType.Point:
                        return PlotStyle.Dot;
                    case Charts.Details.SeriesChartType.Column:
                        return PlotStyle.Bar;
                    default:
                        return PlotStyle.Line;
                }
            }
            set
            {
                if(series == null) return;
                series.Style.ChartType = GetSeriesChartType(value);
            }
        }

        public TORLAFENPlot(Charts.Details.DataSeries series)
        {
            this.series = series;
        }
    }
}
