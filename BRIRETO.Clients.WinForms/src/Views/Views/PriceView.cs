/*
 * Defines the columns of a price grid for IPrice items. Every column is built with a condition
 * that checks, through PriceFieldCondition, whether its own field is flagged in the price's
 * Fields. Volume-like columns use FormatVolume, and all value columns are right-aligned. The two
 * change columns are colored by GetMoneyColor. The update time uses a UTC formatter with seconds,
 * and open interest starts hidden.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    public class PriceView : BRIRETO.WinForms.ExtList.Views.ExtView<IPrice>
    {
        public PriceView()
            : base(ThisColumn,
                   new ColumnBuilder<IPrice, double>("Last")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.LastPrice))
                       .Read(p => p.LastPrice)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, int>("LastVol")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.LastVol))
                       .Read(p => p.LastVol)
                       .Format(FormatFuncs.FormatVolume)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, uint>("CumLastVol")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.CumulativeLastVol))
                       .Read(p => p.CumulativeLastVol)
                       .Format(FormatFuncs.FormatVolume)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, double>("Bid")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.BidPrice))
                       .Read(p => p.BidPrice)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, int>("BidSize")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.BidVol))
                       .Read(p => p.BidVol)
                       .Format(FormatFuncs.FormatVolume)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, double>("Ask")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.AskPrice))
                       .Read(p => p.AskPrice)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, int>("AskSize")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.AskVol))
                       .Read(p => p.AskVol)
                       .Format(FormatFuncs.FormatVolume)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, double>("High")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.HighPrice))
                       .Read(p => p.HighPrice)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, double>("Low")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.LowPrice))
                       .Read(p => p.LowPrice)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, double>("Chg")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.Change))
                       .Read(p => p.Change)
                       .RightAligned()
                       .WithColorer(ColorerFuncs.GetMoneyColor)
                       .Build(),
                   new ColumnBuilder<IPrice, double>("Chg%")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.ChangePercent))
                       .Read(p => p.ChangePercent)
                       .Format(value => value.ToString("0.##%"))
                       .RightAligned()
                       .WithColorer(ColorerFuncs.GetMoneyColor)
                       .Build(),
                   new ColumnBuilder<IPrice, int>("TotalVol")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.TotalVol))
                       .Read(p => p.TotalVol)
                       .Format(FormatFuncs.FormatVolume)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, double>("Open")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.OpenPrice))
                       .Read(p => p.OpenPrice)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, double>("Prior Settle")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.Settlement))
                       .Read(p => p.Settlement)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, double>("Prelim Settle")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.PendingSettlement))
                       .Read(p => p.PendingSettlement)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, DateTime>("Updated")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.LastDateTime))
                       .Read(p => p.LastDateTime)
                       .Format(UTCTimeFormatterSec.Format_)
                       .RightAligned()
                       .Build(),
                   new ColumnBuilder<IPrice, int>("Open Interest")
                       .WithCondition(p => PriceFieldCondition(p, PriceFields.OpenInterest))
                       .Read(p => p.OpenInterest)
                       .Format(FormatFuncs.FormatVolume)
                       .RightAligned()
                       .InvisibleByDefault()
                       .Build())
        {
        }

        /// <summary>
        /// A null price returns false. Otherwise HasFlag is true only when every bit of field is
        /// set in Fields. For example, with Fields = LastPrice|BidPrice, the BidPrice check passes
        /// and the AskPrice check fails.
        /// </summary>
        public static bool PriceFieldCondition(IPrice price, PriceFields field)
        {
            return price != null && price.Fields.HasFlag(field);
        }
    }
}
