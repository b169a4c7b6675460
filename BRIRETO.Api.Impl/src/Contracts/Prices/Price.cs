/*
 * Holds one contract's latest quote and tracks in the `Fields` bit set which of its values are
 * present. A `Price` can be built from a quote message, from a timestamp and rate, or by copying
 * another `Price`. `Update` merges each further message: values the message carries overwrite the
 * old ones and set their flag. Ask and bid price and volume can also be cleared by the message,
 * which zeroes them and drops the flag. A delta offset shifts the last, ask, bid, open, high and
 * low prices, but not volumes, change or settlement values. Once marked PnL-only, `Fields` stays
 * empty after every update and copy.
 */
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;
using System;

namespace BRIRETO.Api.Impl.Contracts.Prices
{
  internal class Price : BRIRETO.Api.Contracts.IPrice
  {
    public double LastPrice { get; private set; }
    public int LastVol { get; private set; }
    public uint CumulativeLastVol { get; private set; }

    public double AskPrice { get; private set; }
    public int AskVol { get; private set; }

    public double BidPrice { get; private set; }
    public int BidVol { get; private set; }

    public int TotalVol { get; private set; }
    public DateTime LastDateTime { get; private set; }

    public double OpenPrice { get; private set; }
    public double HighPrice { get; private set; }
    public double LowPrice { get; private set; }
    public double Change { get; private set; }
    public double ChangePercent { get; private set; }

    public double Settlement { get; private set; }
    public DateTime SettlementDateTime { get; private set; }

    public double PendingSettlement { get; private set; }
    public DateTime PendingSettlementDateTime { get; private set; }

    public int OpenInterest { get; private set; }

    public bool Hidden { get; private set; }

    public bool PnLOnly { get; private set; }

    public PriceFields Fields { get; private set; }

    /// <summary>
    /// Averages ask and bid when both are flagged, otherwise returns whichever one is flagged. With
    /// neither flagged it returns `LastPrice`, even if that value's flag is not set. For example,
    /// ask 101 and bid 99 give 100.
    /// </summary>
    internal double MidPrice
    {
      get
      {
        var hasAskPrice = (this.Fields & PriceFields.AskPrice) != 0;
        var hasBidPrice = (this.Fields & PriceFields.BidPrice) != 0;

        if (hasAskPrice && hasBidPrice)
          return (AskPrice + BidPrice) / 2;

        if (hasAskPrice)
          return AskPrice;

        if (hasBidPrice)
          return BidPrice;

        return LastPrice;
      }
    }

    /// <summary>
    /// `Fields` starts empty, so after `Update` only the values carried by the message are flagged.
    /// </summary>
    internal Price(QuoteMsg price, float delta = 0)
    {
      Update(price, delta);
    }

    /// <summary>
    /// Only the last price and its time are flagged, so `MidPrice` returns this rate.
    /// </summary>
    internal Price(DateTime timestamp, double rate)
    {
      LastPrice = rate;
      LastDateTime = timestamp;

      Fields = PriceFields.LastPrice | PriceFields.LastDateTime;
    }

    /// <summary>
    /// Prices are shifted through `ApplyDelta`, which leaves zero prices at zero. `Update`, by
    /// contrast, adds the delta to every value it receives.
    /// </summary>
    internal Price(Price price, float delta = 0)
    {
      Fields = price.Fields;

      LastPrice = ApplyDelta(price.LastPrice, delta);
      LastVol = price.LastVol;
      CumulativeLastVol = price.CumulativeLastVol;

      AskPrice = ApplyDelta(price.AskPrice, delta);
      AskVol = price.AskVol;

      BidPrice = ApplyDelta(price.BidPrice, delta);
      BidVol = price.BidVol;

      TotalVol = price.TotalVol;
      LastDateTime = price.LastDateTime;

      OpenPrice = ApplyDelta(price.OpenPrice, delta);
      HighPrice = ApplyDelta(price.HighPrice, delta);
      LowPrice = ApplyDelta(price.LowPrice, delta);
      Change = price.Change;
      ChangePercent = price.ChangePercent;

      OpenInterest = price.OpenInterest;

      Settlement = price.Settlement;
      SettlementDateTime = price.SettlementDateTime;

      PendingSettlement = price.PendingSettlement;
      PendingSettlementDateTime = price.PendingSettlementDateTime;

      Hidden = price.Hidden;
      PnLOnly = price.PnLOnly;

      // A PnL-only source produces a copy with no flagged fields, even though its values are
      // copied.
      if (PnLOnly) Fields = 0;
    }

    internal Price Clone(float delta = 0)
        => new Price(this, delta);

    /// <summary>
    /// Treats a price equal to zero as unset and returns it unchanged. For example, 0 with delta
    /// 0.5 stays 0, while 100 becomes 100.5.
    /// </summary>
    private double ApplyDelta(double originalPrice, float delta)
    {
      if (originalPrice.EqualDouble(0))
        return originalPrice;
      return originalPrice + delta;
    }

    /// <summary>
    /// Values absent from the message keep both their previous value and their flag, except for ask
    /// and bid values that the message explicitly marks as cleared.
    /// </summary>
    internal void Update(QuoteMsg quoteMsg, float delta = 0)
    {
      if (quoteMsg.LastPrice.HasValue)
      {
        LastPrice = quoteMsg.LastPrice.Value + delta;
        Fields |= PriceFields.LastPrice;
      }

      if (quoteMsg.LastVol.HasValue)
      {
        LastVol = quoteMsg.LastVol.Value;
        Fields |= PriceFields.LastVol;
      }

      if (quoteMsg.CumLastVol.HasValue) {
        CumulativeLastVol = quoteMsg.CumLastVol.Value;
        Fields |= PriceFields.CumulativeLastVol;
      }

      if (quoteMsg.AskPrice.HasValue)
      {
        AskPrice = quoteMsg.AskPrice.Value + delta;
        Fields |= PriceFields.AskPrice;
      }
      else if (quoteMsg.Cleared.HasFlag(PriceFields.AskPrice))
      {
        AskPrice = 0;
        // XOR toggles the bit, so the check ensures the flag is only removed and never set. The
        // same pattern is used for the ask volume, bid price and bid volume.
        if ((Fields & PriceFields.AskPrice) != 0)
          Fields ^= PriceFields.AskPrice;
      }

      if (quoteMsg.AskVol.HasValue)
      {
        AskVol = quoteMsg.AskVol.Value;
        Fields |= PriceFields.AskVol;
      }
      else if (quoteMsg.Cleared.HasFlag(PriceFields.AskVol))
      {
        AskVol = 0;
        if ((Fields & PriceFields.AskVol) != 0)
          Fields ^= PriceFields.AskVol;
      }

      if (quoteMsg.BidPrice.HasValue)
      {
        BidPrice = quoteMsg.BidPrice.Value + delta;
        Fields |= PriceFields.BidPrice;
      }
      else if (quoteMsg.Cleared.HasFlag(PriceFields.BidPrice))
      {
        BidPrice = 0;
        if ((Fields & PriceFields.BidPrice) != 0)
          Fields ^= PriceFields.BidPrice;
      }

      if (quoteMsg.BidVol.HasValue)
      {
        BidVol = quoteMsg.BidVol.Value;
        Fields |= PriceFields.BidVol;
      }
      else if (quoteMsg.Cleared.HasFlag(PriceFields.BidVol))
      {
        BidVol = 0;
        if ((Fields & PriceFields.BidVol) != 0)
          Fields ^= PriceFields.BidVol;
      }

      if (quoteMsg.TotalVol.HasValue)
      {
        TotalVol = quoteMsg.TotalVol.Value;
        Fields |= PriceFields.TotalVol;
      }

      if (quoteMsg.LastDateTime.HasValue)
      {
        LastDateTime = quoteMsg.LastDateTime.Value;
        Fields |= PriceFields.LastDateTime;
      }

      if (quoteMsg.OpenPrice.HasValue)
      {
        OpenPrice = quoteMsg.OpenPrice.Value + delta;
        Fields |= PriceFields.OpenPrice;
      }

      if (quoteMsg.HighPrice.HasValue)
      {
        HighPrice = quoteMsg.HighPrice.Value + delta;
        Fields |= PriceFields.HighPrice;
      }

      if (quoteMsg.LowPrice.HasValue)
      {
        LowPrice = quoteMsg.LowPrice.Value + delta;
        Fields |= PriceFields.LowPrice;
      }

      if (quoteMsg.Change.HasValue)
      {
        Change = quoteMsg.Change.Value;
        Fields |= PriceFields.Change;
      }

      if (quoteMsg.ChangePercent.HasValue)
      {
        ChangePercent = quoteMsg.ChangePercent.Value;
        Fields |= PriceFields.ChangePercent;
      }

      if (quoteMsg.OpenInterest.HasValue)
      {
        OpenInterest = quoteMsg.OpenInterest.Value;
        Fields |= PriceFields.OpenInterest;
      }

      if (quoteMsg.Settlement.HasValue)
      {
        Settlement = quoteMsg.Settlement.Value;
        // A missing timestamp is stored as `DateTime.MinValue`, which the settlement check below
        // treats as an unknown time.
        SettlementDateTime = quoteMsg.SettlementTimestamp ?? DateTime.MinValue;
        Fields |= PriceFields.Settlement;
      }

      if (quoteMsg.PendingSettlement.HasValue)
      {
        PendingSettlement = quoteMsg.PendingSettlement.Value;
        PendingSettlementDateTime = quoteMsg.PendingSettlementTimestamp ?? DateTime.MinValue;
        Fields |= PriceFields.PendingSettlement;
      }

      // Only the flag is dropped and the pending value is kept. This happens only when both flags
      // are set, the settlement time is known, and the pending time is not later than it.
      if ((Fields & PriceFields.Settlement) == PriceFields.Settlement &&
          (Fields & PriceFields.PendingSettlement) == PriceFields.PendingSettlement &&
          PendingSettlementDateTime <= SettlementDateTime &&
          SettlementDateTime != DateTime.MinValue)
      {
        // Clear PendingSettlement flag since it does not relate to the Settlement
        Fields &= ~PriceFields.PendingSettlement;
      }

      // The old-price flag follows each message, so it is set or cleared on every update.
      if (quoteMsg.OldPrice)
        Fields |= PriceFields.OldPrice;
      else
        Fields &= ~PriceFields.OldPrice;

      // `Hidden` is always overwritten from the message, not merged.
      Hidden = quoteMsg.Hidden;

      // Applied last so that no flag set above survives on a PnL-only price.
      if (PnLOnly) Fields = 0;
    }

    /// <summary>
    /// From here on, updates and clones keep `Fields` empty, so `MidPrice` falls back to
    /// `LastPrice`.
    /// </summary>
    internal void SetAsPnLOnly()
    {
      PnLOnly = true;
      Fields = 0;
    }

    /// <summary>
    /// ORs all requested flags together and returns true only when every one of them is set. An
    /// empty argument list combines to `None` and returns true.
    /// </summary>
    internal bool HasAllFields(params PriceFields[] fields)
    {
      var flag = PriceFields.None;
      foreach(var field in fields)
      {
        flag |= field;
      }

      return (Fields & flag) == flag;
    }
  }
}
