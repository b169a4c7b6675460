/*
 * Plots one series of dated values as a chart of bars, with a fitted trend curve and dashed error
 * bands overlaid when there are enough points. LoadData copies the values into a ResultInfo and
 * attaches it to a fresh history series in a new profile. When the series asks for history,
 * ResultInfo turns the whole list into bars, placed either at the real timestamps or at whole-day
 * steps by index. With four or more points, a ParabolicAnalyze is fitted to the same values, and a
 * RegressionLine indicator reads it to draw its three lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    internal partial class PresentationChart : UserControl
    {
        public PresentationChart()
        {
            InitializeComponent();
            // The x-axis legend label starts hidden, and nothing here shows it again; LegendX only
            // changes its text.
            lblLegendX.Visible = false;
        }

        /// <summary>
        /// Passes straight through to the chart's x-axis; LoadData overwrites it on every call with
        /// its showDateTimes argument.
        /// </summary>
        public bool DateTimeLabels 
        {
            get { return chartControl.AxisX.DateTimeMode; }
            set { chartControl.AxisX.DateTimeMode = value; }
        }

        public bool CheckResolution
        {
            get { return chartControl.AxisX.CheckResolution; }
            set { chartControl.AxisX.CheckResolution = value; }
        }

        /// <summary>
        /// Serves a fixed list of values as if it were a contract's price history, so the generic
        /// chart series can draw it.
        /// </summary>
        private class ResultInfo : GeneralContractInfo
        {

            /// <summary>
            /// Copied once with ToList, so the bars and the regression read the same values even if
            /// the caller's sequence is lazy.
            /// </summary>
            public readonly List<KeyValuePair<DateTime, double>> Data;

            private readonly bool _showDateTimes;

            public ResultInfo(IEnumerable<KeyValuePair<DateTime, double>> data, double tickSize, bool showDateTimes)
            {
                TickSize = tickSize;
                Data = data.ToList();
                _showDateTimes = showDateTimes;
            }

            public override double TickSize { get; }

            /// <summary>
            /// Two decimals whatever the tick size, e.g. 3.14159 is shown as "3.14".
            /// </summary>
            public override string Format(double value)
            {
                return value.ToString("f2");
            }

            /// <summary>
            /// Both overloads ignore the requested start or amount and always load the whole list.
            /// </summary>
            public override void RequestHistory(DateTime dtStart, Timeframe timeframe)
            {
                AddBarList(timeframe);
            }

            public override void RequestHistory(int amount, Timeframe timeframe)
            {
                AddBarList(timeframe);
            }

            private void AddBarList(Timeframe timeframe)
            {
                BarList b = new BarList();
                // Without dates, bar i sits at the OLE Automation date i, so consecutive bars are
                // exactly one day apart; this matches the one-day timeframe LoadData picks for
                // that case.
                b.AddRange(Data.Select((t, i) => new Bar(_showDateTimes ? t.Key : DateTime.FromOADate(i), t.Value, 1U, 1)));
                Add(b, timeframe);
            }

            public override string Symbol
            {
                get { return "Result"; }
            }
            public override string BaseSymbol
            {
                get { return "Result"; }
            }
            public override double AskPrice
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }
            public override double BidPrice
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }
            public override double LastPrice
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }

            public override double PrevClose
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }

            public override string Description
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }

            public override string Exchange
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }

            public override DateTime ExpirationDate
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }

            public override bool HasVolumeData
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }
        }

        /// <summary>
        /// Draws the fitted curve and an upper and lower band, each offset from the curve by three
        /// times EstimateError.
        /// </summary>
        private class RegressionLine : Indicator
        {
            private readonly RegAnalyze _regAnalyze;

            public RegressionLine(RegAnalyze regAnalyze)
            {
                _regAnalyze = regAnalyze;
            }

            public override string Title
            {
                get { return "Regression Line"; }
            }

            /// <summary>
            /// Fills indices Start up to End - 1. The columns must follow the order of
            /// DefaultSubseries: 0 is the curve, 1 the upper band and 2 the lower. For example, y =
            /// 10 with EstimateError 0.5 gives width 1.5, so the bands are 11.5 and 8.5.
            /// </summary>
            public override void Recalculate(RecalculateArg arg)
            {
                var width = _regAnalyze.EstimateError() * 3;
                for (int i = arg.Start; i < arg.End; i++)
                {
                    var y = _regAnalyze.y(i);
                    arg.RArray[i, 0] = y;
                    arg.RArray[i, 1] = y + width;
                    arg.RArray[i, 2] = y - width;
                }
            }

            protected internal override DataSeries[] DefaultSubseries
            {
                get
                {
                    return new[]
                               {
                                   new DataSeries(this, "Regression",
                                                  new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue)),
                                   new DataSeries(this, "Up",
                                                  new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue, 1,
                                                                 System.Drawing.Drawing2D.DashStyle.Dash)),
                                   new DataSeries(this, "Down",
                                                  new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue, 1,
                                                                 System.Drawing.Drawing2D.DashStyle.Dash))
                               };
                }
            }
        }

        /// <summary>
        /// Rebuilds the chart from scratch on each call by replacing the whole profile, so nothing
        /// from a previous load remains.
        /// </summary>
        public void LoadData(IEnumerable<KeyValuePair<DateTime, double>> data, double tickSize, bool showDateTimes, Timeframe timeframe, SeriesChartType style)
        {
            DateTimeLabels = showDateTimes;
            var dataSerie = Composition.StaticAccess.CreateHistoryTimeSeries.Create();
            dataSerie.MainSeries.Style.ChartType = style;
            dataSerie.MainSeries.Style.Width = 2;

            var resultInfo = new ResultInfo(data, tickSize, showDateTimes);
            dataSerie.ContractInfo = resultInfo;
            dataSerie.ShowRunners = false;
            ChartProfile p = new ChartProfile { ShowTooltips = false };
            p.Areas.CreateNew(AreaScale.Free).Add(dataSerie);
            
            // Index-placed bars are one day apart, so a one-day timeframe keeps one bar per step;
            // with real dates, the caller's timeframe is used.
            chartControl.State = showDateTimes ? new ChartLoadState(timeframe) : new ChartLoadState(Timeframe.FromTimeSpan(TimeSpan.FromDays(1)));
            chartControl.CurrentProfile = p;

            // The overlay is only added with at least four points; with three or fewer, only the
            // data series is drawn.
            if (resultInfo.Data.Count > 3)
            {
                RegAnalyze myRegAnalyze = new ParabolicAnalyze();
                // Setup always receives an odd count: 10 points give 9, and 7 points give 7.
                myRegAnalyze.Setup(resultInfo.Data.Count - (resultInfo.Data.Count % 2 == 0 ? 1 : 0));
                var yValues = new double[(resultInfo.Data.Count)];
                for (var j = 0; j < resultInfo.Data.Count; j++)
                { yValues[j] = resultInfo.Data[j].Value; }
                myRegAnalyze.Analyze(yValues);
                // AutoZoom is off, so the vertical scale follows the data rather than the bands.
                var regInd = new RegressionLine(myRegAnalyze) { Source = dataSerie, AutoZoom = false };
                chartControl.CurrentProfile.Areas[0].Add(regInd);
            }

            chartControl.AxisX.ViewPosition = 0;
            dataSerie.RequestData(DateTime.Now);
            // Set from the series count after the request, so the view starts at the first bar and
            // spans every loaded bar.
            chartControl.AxisX.ViewSize = dataSerie.MainSeries.Count;
        }

        public string LegendX
        {
            get { return lblLegendX.Text; }
            set { lblLegendX.Text = value; }
        }
    }
}
