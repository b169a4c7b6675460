/*
 * Draws a channel around a moving average of the typical price, offset above and below by NumDev
 * times the average true range. An inner AverageTrueRange is calculated first into a temporary
 * buffer. One pass then adds each bar's typical price to the selected summator and writes top,
 * middle and bottom into result columns 0, 1 and 2, matching the order of the default subseries.
 * AverageType decides which summator does the smoothing.
 */
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.PriceOperators;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.TimeSeries.Simple;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Keltner Channel", "Keltner", IndicatorCategories.Channels, AreaScale.Price,
        SourceScale = AreaScale.Stock)]
    public class KeltnerChannel : PeriodicIndicator
    {
        readonly AverageTrueRange _atr = new AverageTrueRange();
        /// <summary>
        /// Multiplier applied to the ATR for the band width; the default is 1.5.
        /// </summary>
        double _numDev = 1.5;
        /// <summary>
        /// Replaced with a fresh summator whenever AverageType changes, which discards its
        /// accumulated state.
        /// </summary>
        ISummator _typicalMa = new EMASummator();
        SummatorType _averageType = SummatorType.Exponential;

        public KeltnerChannel() { Window = 20; }

        [Browsable(true), XmlSerializable]
        [Category("Data")]
        [DisplayName("# deviations")]
        public double NumDev
        {
            get { return _numDev; }
            set
            {
                if (_numDev != value)
                {
                    _numDev = value;
                    OnChanged();
                }
            }
        }

        [Browsable(true), XmlSerializable]
        [Category("Data")]
        [DisplayName("Moving Average")]
        public SummatorType AverageType
        {
            get { return _averageType; }
            set
            {
                if (value != _averageType)
                {
                    _averageType = value;
                    // A value outside the three listed cases changes the stored type but keeps the
                    // previous summator.
                    switch (_averageType)
                    {
                        case SummatorType.Exponential:
                            _typicalMa = new EMASummator();
                            break;

                        case SummatorType.Simple:
                            _typicalMa = new Summator();
                            break;

                        case SummatorType.Smoothed:
                            _typicalMa = new SmoothedSummator();
                            break;
                    }
                    OnChanged();
                }
            }
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new[]
                {
                    new DataSeries(this, "Top", System.Drawing.Color.DarkGray),
                    new DataSeries(this, "Middle", System.Drawing.Color.Gray),
                    new DataSeries(this, "Bottom", System.Drawing.Color.DarkGray)
                };
            }
        }

        /// <summary>
        /// Makes the bottom line reuse the top line's colour; before initialization nothing
        /// happens, not even the base handling.
        /// </summary>
        protected internal override void OnStyleChanged()
        {
            if (Initialized)
            {
                SubSeries[2].Style.Color = SubSeries[0].Style.Color;

                base.OnStyleChanged();
            }            
        }

        public override void Recalculate(RecalculateArg arg)
        {
            _atr.Window = Window;

            // The buffer holds ATR values from arg.Start onward, with one slot more than the
            // range, and is read back as tmpAtr[i - arg.Start].
            var tmpAtr = new double[arg.End - arg.Start + 1];
            _atr.Recalculate(new RecalculateArg(arg.Input, new SimpleSeries(tmpAtr, arg.Start), arg.Stock, arg.Start,
                arg.End, arg.Mode));

            for (int i = _typicalMa.Start(arg.Start, Window); i < arg.End; i++)
            {
                var typical = TypicalPrice.Calculate(arg.Stock, i);
                _typicalMa.Add(i, typical);

                var ma = _typicalMa.Average;
                var atr = tmpAtr[i - arg.Start];

                // With SkipWindowFirstBars set, the first Window bars get NaN in all three columns
                // instead of a partly filled average.
                if (SkipWindowFirstBars && i < Window)
                {
                    arg.RArray[i, 1] = double.NaN;
                    arg.RArray[i, 0] = double.NaN;
                    arg.RArray[i, 2] = double.NaN;
                }
                else
                {
                    arg.RArray[i, 1] = ma;
                    // Example: an average of 100, an ATR of 2 and NumDev 1.5 give a top of 103 and
                    // a bottom of 97.
                    arg.RArray[i, 0] = ma + NumDev*atr;
                    arg.RArray[i, 2] = ma - NumDev*atr;
                }
            }
        }

        #region Private methods

        private const int MiddleIndex = 1;
        private const int TopIndex = 0;
        private const int BottomIndex = 2;

        #endregion
    }
}
