/*
 * Smooths the input exponentially: each output is K times the current input plus 1 - K times the
 * previous output. A run can resume from the output just before its start, and empty input bars
 * give NaN without breaking the chain.
 */
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    using Profiles;
    using Utils;
    using Details;
    using System.Drawing;

    [TimeSeries("Rolling Moving Average", "RMA", "Moving Averages", AreaScale.Any)]
    public class RollingMovAvg : Indicator
    {
        private double _K = 0.1;

        /// <summary>
        /// Weight of the newest value. A change raises OnChanged in Insert mode.
        /// </summary>
        [Description("Coefficient of indicator")]
        [Category("Data")]
        [XmlSerializable]
        public double K
        {
            get { return _K; }
            set
            {
                if (_K != value)
                {
                    _K = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        protected internal override DataSeries[] DefaultSubseries => new DataSeries(this, "RMA", System.Drawing.Color.BlueViolet).AsArray();

        public override void Recalculate(RecalculateArg arg)
        {

            var XSeries = arg.Input;
            var YSeries = arg.RArray;
            var Start = arg.Start;
            var End = arg.End;
            var SourceSeries = SourceSeriesRef;
            var InpSeries = XSeries;

            var prevResult = double.NaN;

            // Continues from the last output before Start. If there is none, or it is NaN, the
            // first input is used, so the first output equals it.
            if (Start > 0)
                prevResult = YSeries[Start - 1, 0];

            if (double.IsNaN(prevResult))
                prevResult = InpSeries[Start, SeriesOrder.Direct];

            // Example with K = 0.1: a previous result of 50 and an input of 60 give 51.
            for (var i = Start; i < End; i++)
            {
                // Empty input bars get NaN and leave prevResult unchanged, so smoothing resumes
                // from the last real value.
                if (InpSeries.IsEmpty(i))
                {
                    YSeries[i, 0] = double.NaN;
                }
                else
                {
                    var f1 = InpSeries[i, SeriesOrder.Direct];
                    f1 = K * f1 + (1 - K) * prevResult;
                    YSeries[i, 0] = f1;
                    prevResult = f1;
                }
            }
        }
    }
}
