/*
 * Plots a Parabolic SAR trail: a stop level that follows price and switches side when price
 * crosses it. FindFirstReverse scans from the first bar for a bar that clearly moves up or down,
 * which picks the starting side and seeds the first point. FillTrail then walks forward bar by
 * bar, pulling the stop toward the trend's extreme at a growing rate. The fields hold the working
 * state as of the most recent reversal. Recalculate resumes from that saved bar, or rescans from
 * bar 0 when asked to start earlier.
 */
using System;
using System.ComponentModel;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Parabolic SAR", "SAR", "Channels", AreaScale.Any, SourceScale = AreaScale.Stock)]
    public class ParabolicSAR : Indicator
    {
        /// <summary>
        /// Amount added to the acceleration factor each time the trend makes a new extreme; a new
        /// trend also starts with this factor.
        /// </summary>
        private double _Step = 0.02;
        /// <summary>
        /// Cap on the acceleration factor: it only grows while Start + Step stays at or below this
        /// value.
        /// </summary>
        private double _Maximum = 0.2;
        /// <summary>
        /// Bar where the trail last reversed. Once set it is at least 2; it is -1 when no starting
        /// bar has been found and the state must be rebuilt.
        /// </summary>
        private int LastReverse = -1;
        /// <summary>
        /// Current trend side; FindFirstReverse sets it from the first clear move.
        /// </summary>
        private bool IsLong = true;
        /// <summary>
        /// Running extremes carried across reversals; on a reversal the old trend's extreme becomes
        /// the first stop of the new trend.
        /// </summary>
        private double Lowest;
        private double Highest;
        /// <summary>
        /// Extreme point: the highest high of a long trend or the lowest low of a short trend, the
        /// level the stop moves toward.
        /// </summary>
        private double EP;
        /// <summary>
        /// Current acceleration factor, used as the fraction in SAR = Prev + Start * (EP - Prev).
        /// </summary>
        private double Start;
        private double SAR;

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new DataSeries[]
                {
                    new DataSeries(this, "SAR", new ChartStyle(SeriesChartType.Point, System.Drawing.Color.Lime))
                };
            }
        }

        /// <summary>
        /// Column positions of the high and low within each row of arg.Stock.
        /// </summary>
        private const int HighIndex = 0;
        private const int LowIndex = 1;
        private const int CloseIndex = 3;

        [XmlSerializable]
        [System.ComponentModel.Category("Data")]
        public double Step
        {
            get { return _Step; }
            set
            {
                if (_Step != value)
                {
                    _Step = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [XmlSerializable]
        [System.ComponentModel.Category("Data")]
        public double Maximum
        {
            get { return _Maximum; }
            set
            {
                if (_Maximum != value)
                {
                    _Maximum = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        protected internal override int MinPointCount
        {
            get
            {
                // Three bars are needed because each step reads the current bar and the two before
                // it.
                return 3;
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // The saved state describes the trail from LastReverse on, so a request that starts
            // earlier cannot reuse it and forces a full rescan.
            if (arg.Start < LastReverse)
            {
                LastReverse = -1;
            }
            if (LastReverse == -1)
            {
                FindFirstReverse(arg);
            }
            // LastReverse stays -1 when no bar with a clear direction exists, and then no trail is
            // drawn.
            if (LastReverse > -1)
            {
                FillTrail(arg);
            }
        }

        private void FillTrail(RecalculateArg arg)
        {
            // Works on local copies. Fields are written back only at reversals, so each later call
            // replays the bars since the last reversal from that snapshot.
            bool IsLong = this.IsLong;
            double Lowest = this.Lowest;
            double Highest = this.Highest;
            double EP = this.EP;
            double Start = this.Start;
            double SAR = this.SAR;
            for (int i = LastReverse; i < arg.End; i++)
            {
                double Low0 = arg.Stock[i, LowIndex];
                double High0 = arg.Stock[i, HighIndex];

                double Low1 = arg.Stock[i - 1, LowIndex];
                double High1 = arg.Stock[i - 1, HighIndex];

                double Low2 = arg.Stock[i - 2, LowIndex];
                double High2 = arg.Stock[i - 2, HighIndex];

                // Previous bar's plotted stop; on the first pass this is the value
                // FindFirstReverse seeded.
                double Prev = arg.RArray[i - 1, 0];

                // Price already crossed yesterday's stop, so the trail reverses at once without
                // computing a new stop.
                if ((IsLong && Low0 < Prev) || (!IsLong && High0 > Prev))
                {
                    // Snapshot taken before the state switches, so a later call restarts this bar
                    // from these values.
                    LastReverse = i;

                    this.IsLong = IsLong;
                    this.Lowest = Lowest;
                    this.Highest = Highest;
                    this.EP = EP;
                    this.Start = Start;
                    this.SAR = SAR;

                    // The new trend restarts its acceleration at Step.
                    Start = Step;
                    if (IsLong)
                    {
                        EP = Low0;
                        Lowest = Low0;
                        // The new stop starts at the old trend's extreme; for a long trend turning
                        // short this is the highest high reached.
                        arg.RArray[i, 0] = Highest;
                    }
                    else
                    {
                        EP = High0;
                        Highest = High0;
                        arg.RArray[i, 0] = Lowest;
                    }
                    IsLong = !IsLong;
                    continue;
                }

                // Moves the stop a fraction Start of the way to the extreme, e.g. Prev 100, EP 110
                // and Start 0.02 give 100.2.
                SAR = Prev + Start * (EP - Prev);

                if (IsLong)
                {
                    // A new high raises the factor by Step, so with the defaults it grows 0.02,
                    // 0.04, … and stops once another step would pass Maximum.
                    if (EP < High0 && Start + Step <= Maximum) Start += Step;
                    if (High0 < High1 && i == 1) SAR = Prev;
                    // A long stop may not sit above either of the two previous lows.
                    SAR = Math.Min(SAR, Low1);
                    SAR = Math.Min(SAR, Low2);
                    // A clamped stop above today's low means price broke through, so the trail
                    // switches to short.
                    if (SAR > Low0)
                    {
                        LastReverse = i;

                        this.IsLong = IsLong;
                        this.Lowest = Lowest;
                        this.Highest = Highest;
                        this.EP = EP;
                        this.Start = Start;
                        this.SAR = SAR;

                        Start = Step;
                        IsLong = false;
                        EP = Low0;
                        Lowest = Low0;
                        arg.RArray[i, 0] = Highest;
                        continue;
                    }
                    else
                    {
                        if (EP < High0)
                        {
                            Highest = High0;
                            EP = High0;
                        }
                    }
                }
                else
                {
                    if (EP > Low0 && Start + Step <= Maximum) Start += Step;
                    if (Low0 < Low1 && i == 1) SAR = Prev;
                    // Mirror of the long case: a short stop may not sit below either of the two
                    // previous highs.
                    SAR = Math.Max(SAR, High1);
                    SAR = Math.Max(SAR, High2);
                    if (SAR < High0)
                    {
                        LastReverse = i;

                        this.IsLong = IsLong;
                        this.Lowest = Lowest;
                        this.Highest = Highest;
                        this.EP = EP;
                        this.Start = Start;
                        this.SAR = SAR;

                        Start = Step;
                        IsLong = true;
                        EP = High0;
                        Highest = High0;
                        arg.RArray[i, 0] = Lowest;
                        continue;
                    }
                    else
                    {
                        if (EP > Low0)
                        {
                            Lowest = Low0;
                            EP = Low0;
                        }
                    }
                }
                // Only a bar without a reversal gets the freshly computed stop.
                arg.RArray[i, 0] = SAR;
            }
        }

        private void FindFirstReverse(RecalculateArg arg)
        {
            // Bar 0 seeds the running extremes and the first comparison; its own output is not
            // written here.
            double prevHigh = arg.Stock[0, HighIndex];
            double prevLow = arg.Stock[0, LowIndex];
            Highest = prevHigh;
            Lowest = prevLow;
            double High = 0;
            double Low = 0;
            IsLong = true;
            Start = Step;
            LastReverse = 1;
            while (LastReverse < arg.End)
            {
                High = arg.Stock[LastReverse, HighIndex];
                Low = arg.Stock[LastReverse, LowIndex];
                Highest = Math.Max(Highest, High);
                Lowest = Math.Min(Lowest, Low);
                // A higher high with a higher low marks an up move and starts a long trail; the
                // opposite pair below starts a short one.
                if (High > prevHigh && Low > prevLow)
                {
                    break;
                }
                if (High < prevHigh && Low < prevLow)
                {
                    IsLong = false;
                    break;
                }
                // Bars before the first clear move have no stop and are plotted as NaN.
                arg.RArray[LastReverse, 0] = double.NaN;
                prevHigh = High;
                prevLow = Low;
                LastReverse++;
            }
            if (LastReverse < arg.End)
            {
                if (IsLong)
                {
                    // The first stop of a long trail is the previous bar's low, and the current
                    // high becomes the extreme. For example, lows 9 then 10 with highs 11 then 12
                    // seed a stop of 9 and an EP of 12.
                    arg.RArray[LastReverse, 0] = prevLow;
                    EP = High;
                }
                else
                {
                    arg.RArray[LastReverse, 0] = prevHigh;
                    EP = Low;
                }
                // FillTrail begins at the bar after the seed, so LastReverse is at least 2 and the
                // i - 2 reads stay in range.
                LastReverse++;
            }
            else
            {
                LastReverse = -1;
            }
        }

    }
}
