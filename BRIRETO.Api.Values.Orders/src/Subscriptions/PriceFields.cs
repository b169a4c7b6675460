using System;

namespace BRIRETO.Api.Values.Subscriptions
{
    [Flags]
    public enum PriceFields
    {
        None = 0,
        BidPrice = 1 << 0,
        BidVol = 1 << 1,
        AskPrice = 1 << 2,
        AskVol = 1 << 3,
        LastPrice = 1 << 4,
        LastVol = 1 << 5,
        LastDateTime = 1 << 6,
        HighPrice = 1 << 7,
        LowPrice = 1 << 8,
        OpenPrice = 1 << 9,
        Settlement = 1 << 11,
        PendingSettlement = 1 << 13,
        TotalVol = 1 << 14,
        CumulativeLastVol = 1 << 15,
        OpenInterest = 1 << 16,
        Change = 1 << 17,
        ChangePercent = 1 << 18,
        OldPrice = 1 << 19,
        MidPrice = BidPrice | AskPrice,
        OptionTheoPrice = MidPrice,
        PriceUpdate = LastPrice | LastDateTime
    }
}
