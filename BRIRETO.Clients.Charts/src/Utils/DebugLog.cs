/*
 * Debug-only reporting hooks for ticks, bars and several chart subsystems. Every method carries
 * Conditional("DEBUG"), so in builds without that symbol the compiler drops the calls and their
 * argument expressions are not evaluated. The bodies only compute local values, such as the local
 * time of the first and last tick or bar.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Ticks;

namespace BRIRETO.Clients.Charts.Utils
{
    internal static class DebugLog
    {
        [Conditional("DEBUG")]
        public static void ReportTicksReceived(ISubscription subscription, IReadOnlyList<Tick> ticks)
        {
            // Stays empty for an empty batch; one tick gives one timestamp, and two or more give a
            // "first - last" range.
            var logDate = string.Empty;
            if (ticks.Count > 0)
            {
                logDate = ticks.First().Timestamp.ToLocalTime().ToString("MM/dd/yyyy HH:mm:ss fff");
                if (ticks.Count > 1)
                    logDate += $" - {ticks.Last().Timestamp.ToLocalTime():MM/dd/yyyy HH:mm:ss fff}";
            }
            var tickCount = ticks.Count;
        }
        [Conditional("DEBUG")]
        public static void IncomingTicks_Every(string logLine, params object[] args)
        {
        }
        [Conditional("DEBUG")]
        public static void IncomingTicks_4096(IReadOnlyList<Tick> ticks, string logLine, DateTime logDate, int pricesLength)
        {
            // First and Last throw on an empty list, so callers must pass at least one tick.
            var firstTick = ticks.First().Timestamp.ToLocalTime();
            var lastTick = ticks.Last().Timestamp.ToLocalTime();
        }
        [Conditional("DEBUG")]
        public static void ReportBarReceived(IReadOnlyList<BRIRETO.Api.Subscriptions.Bars.Bar> bars)
        {
            // Batches of zero or one bar are skipped.
            if (bars.Count <= 1)
                return;

            var firstBar = bars.First().OpenTimestamp.ToLocalTime();
            var lastBar = bars.Last().OpenTimestamp.ToLocalTime();
        }
        [Conditional("DEBUG")]
        public static void Tasks(string logLine, params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public static void ContractInfoCache(string logLine, params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public static void InternalIndicator(string logLine, params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public static void Recalculation(string logLine, params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public static void T3(string logLine, params object[] args)
        {
        }
        [Conditional("DEBUG")]
        public static void AlignSeries(string logLine, params object[] args)
        {
        }
        [Conditional("DEBUG")]
        public static void Clone(string logLine, params object[] args)
        {
        }
    }
}
