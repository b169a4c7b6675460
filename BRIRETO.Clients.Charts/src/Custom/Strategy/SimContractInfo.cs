/*
 * Replays a contract's stored bars as a stream of simulated ticks. Each source bar becomes four
 * ticks: open, then low and high in an order set by the bar's direction, then close. The ticks
 * build up a fresh bar that is added back to the contract. NextTick keeps the cursor into the bar
 * list, the stage within the current bar and the session-break flag between calls, so callers call
 * it repeatedly until it returns End and call Reset to replay from the start.
 */
using System;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    internal class SimContractInfo : ContractInfo
    {
        /// <summary>
        /// Copied from the history series at construction and used as the timeframe under which
        /// each rebuilt bar is added.
        /// </summary>
        public readonly Timeframe Timeframe;
        public readonly SessionTime SessionTime;
        public long LastTradeSize;
        /// <summary>
        /// Stage of the current source bar, from 0 to 3; 0 means the next tick is an open.
        /// </summary>
        protected int CurTick;
        /// <summary>
        /// Index into Data of the source bar being replayed.
        /// </summary>
        protected int Cursor;
        protected Bar CurrentBar;
        /// <summary>
        /// Set when a session break has been reported, so the next call fills the bar already
        /// opened rather than checking the session boundary again.
        /// </summary>
        private bool _newSession;
        public readonly BarList Data = new BarList();
        protected double _LastPrice = double.NaN;
        private double _simulatedLastPrice = double.NaN;

        /// <summary>
        /// Copies the stored history for the current timeframe into Data, so later changes to the
        /// contract's history do not change the replay.
        /// </summary>
        public SimContractInfo(HistoryTimeSeries hts)
            : base((hts.ContractInfo as ContractInfo).Contract)
        {
            Timeframe = hts.CurrentTimeframe;
            Data.AddRange(hts.ContractInfo.History[Timeframe]);
            SessionTime = hts.Session;
        }

        /// <summary>
        /// Returns NewBar after an open tick, Update after the other ticks, EndOfSession when a new
        /// session starts, and End once the cursor passes the last bar.
        /// </summary>
        public virtual NextTickStage NextTick()
        {
            // With no history there is nothing to replay.
            if (Data.Count == 0)
                return NextTickStage.End;

            var sourceBar = Data[Cursor];
            // The bar is chosen and the session checked only before an open tick, and not on the
            // call right after a session break.
            if (CurTick == 0 && !_newSession)
            {
                if (SessionTime.Type == SessionTimeType.Custom)
                {
                    // With a custom session, bars that fail the session check are skipped; running
                    // out of bars ends the replay.
                    while (sourceBar != null && !SessionTime.Check(sourceBar))
                    {
                        Cursor++;
                        if (Cursor == Data.Count)
                            return NextTickStage.End;

                        sourceBar = Data[Cursor];
                    }
                }

                // When the next bar belongs to a different session than the previous simulated
                // bar, the new bar is opened but no tick is played; the caller gets EndOfSession
                // and the open tick plays on the next call.
                if (CurrentBar != null && !SessionTime.IsSameSession(sourceBar.Time, CurrentBar.Time))
                {
                    CurrentBar = new Bar(sourceBar.Time, sourceBar.Open, 0UL, 0);
                    _newSession = true;
                    return NextTickStage.EndOfSession;
                }

                CurrentBar = new Bar(sourceBar.Time, sourceBar.Open, 0UL, 0);
            }

            // The open, low, high and close ticks of one source bar all update the same CurrentBar
            // object.
            _newSession = false;
            SimulateTick(sourceBar, CurrentBar, ref CurTick);
            // The stage wraps to 0 after the close tick, which is when the cursor moves to the
            // next source bar.
            if (CurTick == 0)
                Cursor++;

            // The updated bar is added on every tick, so the chart sees the bar grow.
            Add(new BarList { CurrentBar }, Timeframe);

            // The last bar's close tick is still added before End is returned.
            if (Cursor == Data.Count)
                return NextTickStage.End;

            // Stage 1 means an open tick was just played, so a new bar has started.
            return CurTick == 1 ? NextTickStage.NewBar : NextTickStage.Update;
        }

        /// <summary>
        /// Plays one tick of the source bar into the simulated bar and advances tickStage from 0
        /// through 3, then back to 0.
        /// </summary>
        protected void SimulateTick(Bar sourceBar, Bar simBar, ref int tickStage)
        {
            var tickTime = sourceBar.Time;
            // A bar with no close timestamp is treated as closing now, so its ticks spread up to
            // the present time.
            var closeTime = sourceBar.CloseTimestamp == DateTime.MaxValue ? DateTime.Now : sourceBar.CloseTimestamp;

            double price;
            if (tickStage == 0)
            {
                price = sourceBar.Open;
            }
            else if (tickStage == 3)
            {
                price = sourceBar.Close;
                tickTime = closeTime.AddTicks(-1);
            }
            else
            {
                // Open below close gives -1, so stage 1 plays the low and stage 2 the high; open
                // above close plays the high first. A flat bar also plays low, then high, because
                // stage 2 turns 0 into 1.
                var direction = sourceBar.Open.CompareTo(sourceBar.Close);
                if (tickStage == 2)
                {
                    direction = -direction;
                    if (direction == 0)
                        direction = 1;
                }

                // Stage 1 and 2 ticks are placed one third and two thirds of the way through the
                // bar; e.g. a 3-minute bar puts them at minute 1 and minute 2.
                price = direction <= 0 ? sourceBar.Low : sourceBar.High;
                var minutes = tickStage * (closeTime - sourceBar.Time).TotalMinutes / 3;
                tickTime = sourceBar.Time + TimeSpan.FromMinutes(minutes);
            }

            simBar.CloseTimestamp = tickTime;
            simBar.Close = price;
            // Compares with the previous tick, which can belong to the previous bar; it is false
            // on the very first tick, because any comparison with NaN is false.
            var isDownTick = price < _LastPrice;
            _LastPrice = price;
            simBar.High = Math.Max(simBar.High, price);
            simBar.Low = Math.Min(simBar.Low, price);

            int ticks;
            // The increments add up to the bar's volume. E.g. volume 10 gives 1, then 10/3 - 1 =
            // 2, then 6 - 3 = 3, then 10 - 6 = 4, for a total of 10.
            if (tickStage == 0)
            {
                LastTradeSize = 1;
                ticks = 1;
            }
            else
            {
                // Stages 2 and 3 take the difference between tickStage and tickStage-1 thirds,
                // using integer division, so rounding leftovers land in the close tick.
                var volume = (long)sourceBar.Volume;
                if (tickStage == 1)
                {
                    LastTradeSize = -1;
                    ticks = -1;
                }
                else
                {
                    LastTradeSize = -(tickStage - 1) * volume / 3;
                    ticks = -(tickStage - 1) * sourceBar.Ticks / 3;
                }

                LastTradeSize += tickStage * volume / 3;
                ticks += tickStage * sourceBar.Ticks / 3;
            }

            // Volume and ticks accumulate, while High and Low only widen.
            simBar.Volume += (ulong)LastTradeSize;
            simBar.Ticks += ticks;

            // The open tick counts one unit as up or down, taking its direction from the previous
            // price and counting it only if the source bar had that kind of volume.
            if (tickStage == 0)
            {
                if (isDownTick && sourceBar.DownVolume > 0)
                {
                    simBar.DownVolume = 1;
                    simBar.DownTicks = 1;
                }
                else
                {
                    simBar.DownVolume = 0;
                    simBar.DownTicks = 0;
                }

                simBar.UpVolume = sourceBar.UpVolume > 0 ? 1 - simBar.DownVolume : 0;
                simBar.UpTicks = sourceBar.UpTicks > 0 ? 1 - simBar.DownTicks : 0;
            }
            else
            {
                // Later stages raise the up and down counts toward tickStage/3 of the source
                // values and never lower them, so after the close tick they equal the source bar's
                // counts.
                simBar.UpVolume = Math.Max(simBar.UpVolume, (ulong)tickStage * sourceBar.UpVolume / 3);
                simBar.DownVolume = Math.Max(simBar.DownVolume, (ulong)tickStage * sourceBar.DownVolume / 3);
                simBar.UpTicks = Math.Max(simBar.UpTicks, (uint)(tickStage * sourceBar.UpTicks / 3));
                simBar.DownTicks = Math.Max(simBar.DownTicks, (uint)(tickStage * sourceBar.DownTicks / 3));
            }

            tickStage = tickStage == 3 ? 0 : tickStage + 1;
        }

        /// <summary>
        /// Rewinds to the first bar and stage 0; clearing CurrentBar means the next open tick skips
        /// the session-break check.
        /// </summary>
        protected internal virtual void Reset()
        {
            CurTick = 0;
            Cursor = 0;
            CurrentBar = null;
        }

        /// <summary>
        /// A price set through SetLastPrice overrides the replayed price; setting NaN goes back to
        /// the replayed one.
        /// </summary>
        public override double LastPrice => double.IsNaN(_simulatedLastPrice) ? _LastPrice : _simulatedLastPrice;

        internal void SetLastPrice(double simPrice)
        {
            _simulatedLastPrice = simPrice;
        }

        public enum NextTickStage
        {
            NewBar,
            Update,
            End,
            EndOfSession
        }
    }
}
