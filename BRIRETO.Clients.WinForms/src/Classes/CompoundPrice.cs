/*
 * Merges several price snapshots into a single price. Numeric fields are added together,
 * timestamps take the latest value, and the Hidden and PnLOnly flags hold only when every input
 * holds them. The Fields masks are OR-ed together. Create returns None for null or empty input,
 * while the constructor throws on an empty collection.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Subscriptions;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class CompoundPrice: IPrice
    {
        public double LastPrice { get; }

        public int LastVol { get; }

        public uint CumulativeLastVol { get; }

        public double AskPrice { get; }
        public int AskVol { get; }

        public double BidPrice { get; }

        public int BidVol { get; }

        public int TotalVol { get; }

        public DateTime LastDateTime { get; }

        public double OpenPrice { get; }
        public double HighPrice { get; }
        public double LowPrice { get; }

        public bool Hidden { get; }

        public bool PnLOnly { get; }

        public double Change { get; }

        public double ChangePercent { get; }

        public double Settlement { get; }
        
        public DateTime SettlementDateTime { get; }

        public double PendingSettlement { get; }

        public int OpenInterest { get; }

        public PriceFields Fields { get; }

        /// <summary>
        /// Optional turns a null collection into None, and the Where filter turns an empty one into
        /// None, so this path never reaches the constructor's exception.
        /// </summary>
        public static Option<CompoundPrice> Create(IReadOnlyCollection<IPrice> prices)
        {
            return Optional(prices).Where(ps => ps.Any()).Select(ps => new CompoundPrice(ps));
        }

        public CompoundPrice(IReadOnlyCollection<IPrice> prices)
        {
            // The guard stops an empty collection before the Max calls below, which have no result
            // to return for DateTime on an empty sequence.
            if (!prices.Any())
            {
                throw new ArgumentException("Collection is empty");
            }

            // Prices are added rather than averaged: two components at 10.5 and 3.25 give a
            // LastPrice of 13.75.
            LastPrice = prices.Sum(p => p.LastPrice);

            LastVol = prices.Sum(p => p.LastVol);

            CumulativeLastVol = prices.Sum(p => p.CumulativeLastVol);

            AskPrice = prices.Sum(p => p.AskPrice);

            AskVol = prices.Sum(p => p.AskVol);

            BidPrice = prices.Sum(p => p.BidPrice);

            BidVol = prices.Sum(p => p.BidVol);

            TotalVol = prices.Sum(p => p.TotalVol);

            LastDateTime = prices.Max(p => p.LastDateTime);

            OpenPrice = prices.Sum(p => p.OpenPrice);
            
            HighPrice = prices.Sum(p => p.HighPrice);
            LowPrice = prices.Sum(p => p.LowPrice);

            // A single visible component makes the compound visible.
            Hidden = prices.All(p => p.Hidden);

            PnLOnly = prices.All(p => p.PnLOnly);

            Change = prices.Sum(p => p.Change);

            ChangePercent = prices.Sum(p => p.ChangePercent);

            Settlement = prices.Sum(p => p.Settlement);
            
            SettlementDateTime = prices.Max(p => p.SettlementDateTime);

            PendingSettlement = prices.Sum(p => p.PendingSettlement);

            OpenInterest = prices.Sum(p => p.OpenInterest);

            // The fold starts from None and ORs each component's flags, so a field set on any
            // component is set on the result.
            Fields = prices.Fold(PriceFields.None, (fields, price) => fields | price.Fields);
        }
    }
}
