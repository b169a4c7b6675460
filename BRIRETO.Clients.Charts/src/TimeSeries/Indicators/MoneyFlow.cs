/*
 * Computes the money flow index over Window bars. Each bar's typical price times volume counts as
 * positive flow when the typical price rose from the previous bar and as negative flow when it
 * fell; when the two are equal it counts as neither. Two summators accumulate the flows, and the
 * result is 100 - 100/(1 + positive/negative).
 */
using System;
using System.Drawing;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.PriceOperators;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Money Flow Index", "MFI", IndicatorCategories.Volumes, AreaScale.Free, SourceScale = AreaScale.Stock)]
    public class MoneyFlow : PeriodicIndicator
    {
        Summator _positive = new Summator();
        Summator _negative = new Summator();

        public MoneyFlow() { Window = 14; }

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new DataSeries(this, "MFI", System.Drawing.Color.Black).AsArray();
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            int k = _positive.Start(arg.Start, Window);
            _negative.Start(arg.Start, Window);

            for (int i = k; i < arg.End; i++)
            {
                var tp = TypicalPrice.Calculate(arg.Stock, i);
                // Bar 0 is compared with itself, so it adds no flow to either side.
                var tpp = TypicalPrice.Calculate(arg.Stock, Math.Max(i - 1, 0));

                var cmf = tp*arg.Volume[i, SeriesOrder.Direct];

                double PosCmf = 0;
                double NegCmf = 0;
                if (!GFTools.EqualDouble(tp, tpp))
                {
                    if (tp > tpp)
                        PosCmf = cmf;
                    else
                        NegCmf = cmf;
                }

                _positive.Add(i, PosCmf);
                _negative.Add(i, NegCmf);

                // Example: positive 300 and negative 100 give a ratio of 3 and a value of 75. With
                // no negative flow the value is 100 if any positive flow exists, and 0 if there is
                // neither.
                var ratio = _negative.Sum != 0 ? _positive.Sum/_negative.Sum : 0;
                arg.RArray[i, 0] = _negative.Sum == 0 && _positive.Sum != 0 ? 100 : 100 - 100/(1 + ratio);
            }

            base.Recalculate(arg);
        }
    }
}
