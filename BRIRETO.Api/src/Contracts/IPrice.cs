/*
 * Market figures for a contract: last, bid and ask prices with volumes, and total volume. It also
 * carries open, high, low, change, settlement, pending settlement and open interest, plus flags
 * and a PriceFields value.
 */
using System;
using BRIRETO.Api.Values.Subscriptions;

namespace BRIRETO.Api.Contracts
{
    public interface IPrice
    {
        double LastPrice { get; }
        int LastVol { get; }
        /// <summary>
        /// CumulativeLastVol is the one unsigned volume; the others are int.
        /// </summary>
        uint CumulativeLastVol { get; }
        double AskPrice { get; }
        int AskVol { get; }
        double BidPrice { get; }
        int BidVol { get; }
        int TotalVol { get; }
        DateTime LastDateTime { get; }
        double OpenPrice { get; }
        double HighPrice { get; }
        double LowPrice { get; }
        bool Hidden { get; }
        bool PnLOnly { get; }
        double Change { get; }
        double ChangePercent { get; }
        double Settlement { get; }
        DateTime SettlementDateTime { get; }
        double PendingSettlement { get; }
        int OpenInterest { get; }
        PriceFields Fields { get; }
    }
}
