using System;
using System.Drawing;
using System.ComponentModel;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Design;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    /// <summary>
    /// This class is used to set bar settings globally for all indicators 
    /// added to a platform chart window using the form ninjaScript.BarsUpdated(BarsData bd).
    /// Bars settings for each chart window are set for the entire chart and not 
    /// on a per indicator basis.
    /// </summary>
    [TypeConverter]
    public partial class BarsData : ICloneable, IDisposable
    {
        /// <summary>
        /// This parameter indicates if the Y axis is adjusted automatically to fit the high and low of data.
        /// </summary>
        public bool AutoScale { get; set; }

        /// <summary>
        /// Used while BarsType is set to DaysBack. 
        /// This value represents the number of days that the chart will request of data.
        /// </summary>
        public int BarsBack { get; set; }

        /// <summary>
        /// In platform, this value represents the chart style settings drawing tool class ninjaScript.ChartStyle.
        /// </summary>
        public ChartStyle ChartStyle { get; set; }

        /// <summary>
        /// In platform, this value represents the chart style settings drawing tool class ninjaScript.ChartStyle.
        /// </summary>
        public ChartStyleType ChartStyleType { get; set; }

        public string ChartStyleSerialize { get; set; }

        /// <summary>
        /// This parameter represents the number of days that a chart will go back to 
        /// request intraday data for an instrument selection. Should be used with the From and 
        /// To parameters to set the number of days to request.
        /// </summary>
        public int DaysBack { get; set; }

        /// <summary>
        /// This parameter indicates whether the value of a plot will display in the DataBox window for this chart.
        /// </summary>
        public bool DisplayInDataBox { get; set; }

        /// <summary>
        /// This parameter represents which start date a chart will use for requesting intraday bars 
        /// for an instrument selection. Should be used with the To parameter to provide the bar When object 
        /// with a start and end date for the chart to request instrument data.
        /// </summary>
        public DateTime From { get; set; }

        /// <summary>
        /// This value represents the current selected instrument name of a platform chart window.
        /// </summary>
        public string Instrument { get; set; }

        /// <summary>
        /// This value indicates that the BarsData class that contains this parameter represents 
        /// the order of bar cycle data. In platform, the higher most bar period represents the primary bars period 
        /// for the chart and is the series that is most often used for plotting.
        /// </summary>
        public bool IsPrimarySeries { get; set; }

        /// <summary>
        /// This value represents the label (or description) of these bars including the time-based period settings.
        /// </summary>
        public string Label { get; set; }
        public Color LongExecutionColor { get; set; }

        public string LongExecutionColorSerialize { get; set; }

        /// <summary>
        /// This parameter indicates if the platform will display the price marker of the last bar plot 
        /// on the y axis beside the Clock for this plot.
        /// </summary>
        public bool PaintPriceMarker { get; set; }

        /// <summary>
        /// This parameter indicates the index number of the chart panel that the indicator this is 
        /// placed within is plotted on. Value zero represents the common price panel 1 and 
        /// all higher values represent other separate panels.
        /// </summary>
        public int Panel { get; set; }

        /// <summary>
        /// This parameter derives the chart panel index number that is displayed in the platform panel.
        /// </summary>
        public int PanelUI { get; set; }
        public Data.Period Period { get; set; }

        /// <summary>
        /// This parameter represents the platform plot execution ("E") marks on each 
        /// bar. The platform will either plot no execution markings or always show the executions.
        /// </summary>
        public ChartExecutionStyle PlotExecutions { get; set; }
        public bool PlotSessionBreaks { get; set; }

        /// <summary>
        /// This parameter represents the color and styling that is used to color a rectangle marker 
        /// box around a platform trade's executions (the box drawn around the entry and exit executions).
        /// </summary>
        public Pen PositionPenLoser { get; set; }

        public SerializablePen PositionPenLooserSerializable { get; set; }

        /// <summary>
        /// This parameter represents the color and styling that is used to color a rectangle marker box 
        /// around a platform trade's executions (the box drawn around the entry and exit executions).
        /// </summary>
        public Pen PositionPenWinner { get; set; }

        public SerializablePen PositionPenWinnerSerializable { get; set; }

        /// <summary>
        /// This parameter represents the color of the platform's bar price marker arrow.
        /// </summary>
        public Color PriceMarkerColor { get; set; }

        public string PriceMarkerColorSerialize { get; set; }

        /// <summary>
        /// This parameter represents the range type of request for the chart for the From and To parameters.
        /// This parameter will only apply to bars periods that are daily or higher (bars periods less than this 
        /// are always sent by the quote feed with a quote state of Last for the Bid, Ask and Last rate values).
        /// </summary>
        public RangeType RangeType { get; set; }

        /// <summary>
        /// This value represents the side of the chart where the y axis scale prices are drawn. 
        /// By default the platform draws the scale to the left of the chart.
        /// </summary>
        public ScaleJustification ScaleJustification { get; set; }
        public Pen SessionBreakPen { get; set; }
        public SerializablePen SessionBreakPenSerializable { get; set; }

        /// <summary>
        /// This value represents the current selected session profile of a platform chart window.
        /// </summary>
        public string SessionData { get; set; }

        /// <summary>
        /// This parameter represents the color of the platform 
        /// bar execution marker for a short execution.
        /// </summary>
        public Color ShortExecutionColor { get; set; }

        public string ShortExecutionColorSerialize { get; set; }

        /// <summary>
        /// This parameter indicates whether a chart window will show 
        /// all draw objects created from all charts or to only show those from this chart.
        /// </summary>
        public bool ShowGlobalDrawObjects { get; set; }

        /// <summary>
        /// This parameter represents which end date a chart will use for requesting intraday bars for an 
        /// instrument selection. Should be used with the From parameter to provide the bar When object with 
        /// a start and end date for the chart to request instrument data.
        /// </summary>
        public DateTime To { get; set; }

        /// <summary>
        /// This parameter represents the number of days forward that intraday data will be requested for 
        /// bars periods that use days or greater (does not apply to intraday based bar periods like minute or tick). 
        /// If a value is set to a non zero value, the chart will request data until the latest historical 
        /// day captured.
        /// </summary>
        public int ToRolledForwardDays { get; set; }

        /// <summary>
        /// This parameter indicates the z order layering of the indicator plot when rendered on the chart. 
        /// The chart will layer indicators with lower ZOrder values below indicators with higher ZOrder values 
        /// when plotting to the chart.
        /// </summary>
        public int ZOrder { get; set; }
    }
}
