/*
 * Computes statistics over the trades in list order. Each aggregate keeps only the trades that
 * match a predicate, and the static helpers are ready-made predicates for this. The streak methods
 * depend on the order of the list, and FindEntry matches an exit order to its open trade.
 */
using System;
using BRIRETO.Api.Utils;
using BRIRETO.WinForms.ExtList;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;

namespace BRIRETO.Clients.Charts.Custom.Strategy.Stats
{
    internal class TradeList : BaseExtList<Trade>
    {
        public int CountIf(Predicate<Trade> predicate)
        {
            int count = 0;
            foreach (Trade trade in this)
            {
                if (predicate(trade))
                    count++;
            }
            return count;
        }

        public double Avg(Predicate<Trade> predicate, Func<Trade, double> field)
        {
            double sum = 0;
            int cnt = 0;
            foreach (var trade in this)
            {
                if (predicate(trade))
                {
                    sum += field(trade);
                    cnt++;
                }
            }

            // When nothing matches, the method returns 0 instead of dividing by zero.
            if (cnt <= 0)
                return 0;

            return sum / cnt;
        }


        public double AvgInt(Predicate<Trade> predicate, Func<Trade, int> field)
        {
            // The sum is kept as an int and multiplied by 1d before dividing, so values 3 and 4
            // average to 3.5 rather than 3.
            int sum = 0;
            int cnt = 0;
            foreach (var trade in this)
            {
                if (predicate(trade))
                {
                    sum += field(trade);
                    cnt++;
                }
            }

            if (cnt <= 0)
                return 0;

            return 1d * sum / cnt;
        }


        public double Sum(Predicate<Trade> predicate, Func<Trade, double> field)
        {
            double sum = 0;
            foreach (var trade in this)
            {
                if (predicate(trade))
                    sum += field(trade);
            }
            return sum;
        }

        public int SumInt(Predicate<Trade> predicate, Func<Trade, int> field)
        {
            int sum = 0;
            foreach (var trade in this)
            {
                if (predicate(trade))
                    sum += field(trade);
            }
            return sum;
        }

        /// <summary>
        /// Counts the longest run of consecutive matching trades. For example, win, win, loss, win
        /// gives 2.
        /// </summary>
        public int Longest(Predicate<Trade> predicate)
        {
            int current = 0;
            int max = 0;
            foreach (var trade in this)
            {
                if (predicate(trade))
                {
                    current++;
                    max = Math.Max(max, current);
                }
                else
                    current = 0;
            }
            return max;
        }

        /// <summary>
        /// Open trades never count as wins or losses, and a closed trade with zero PnL counts as
        /// neither.
        /// </summary>
        public static bool ProfitTrade(ITrade trade) { return trade.Closed && trade.PnL > 0; }
        public static bool LossTrade(ITrade trade) { return trade.Closed && trade.PnL < 0; }
        public static bool AllTrades(ITrade trade) { return true; }
        public static bool ClosedTrades(ITrade trade) { return trade.Closed; }
        public static double GetPnL(Trade trade) { return trade.PnL; }

        /// <summary>
        /// Adds up the field over each run of consecutive matches and resets to zero on any
        /// non-match. Setting negative measures losing runs as positive amounts, so losses of -100
        /// then -50 give 150. Because max starts at 0, the result is never negative.
        /// </summary>
        public double LargestSequence(Predicate<Trade> predicate, Func<Trade, double> field, bool negative)
        {
            double max = 0;
            double sum = 0;
            foreach (var trade in this)
            {
                if (predicate(trade))
                {
                    sum += field(trade);
                    max = Math.Max(max, negative ? -sum : sum);
                }
                else
                    sum = 0;
            }
            return max;
        }


        /// <summary>
        /// Returns the single largest value among matching trades, or its largest magnitude when
        /// negative is set. The result is 0 when no trade matches.
        /// </summary>
        public double Largest(Predicate<Trade> predicate, Func<Trade, double> field, bool negative)
        {
            double max = 0;
            foreach (var trade in this)
            {
                if (predicate(trade))
                {
                    double val = field(trade);
                    max = Math.Max(max, negative ? -val : val);
                }
            }
            return max;
        }

        internal Trade FindEntry(StrategyOrder strategyOrder)
        {
            // Searches from the end so the most recent open trade with the same ticket is
            // returned. Closed trades are skipped, and null means no trade matched.
            for (int i = Count - 1; i >= 0; i--)
            {
                var trade = this[i];
                if (!trade.Closed && strategyOrder.TicketNumber == trade.EntryOrder.TicketNumber)
                    return trade;
            }
            return null;
        }
    }
}
