/*
 * Stores one tick as separate price, volume, timestamp and subscription ID fields so it can be
 * rebuilt later. Response wraps the rebuilt TickMsg in a one-tick TicksMsg that carries the saved
 * subscription ID, while ToDataTick rebuilds only the tick itself. The exchange fields are set to
 * 0 and null here rather than copied from the message.
 */
using System.Collections.Generic;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Clients.MarketReplay.Ticks;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Clients.MarketReplay.StoredItems
{
  internal class StoredTick : StoredItem, ICustomTick
  {
    [Tag(2)]
    public int SubscriptionID;
    
    [Tag(200)]
    public float Price;

    [Tag(201)]
    public uint Volume;

    [Tag(202)]
    public int ExchangeID;

    [Tag(203)]
    public string Exchange;

    public StoredTick()
    {
    }

    public StoredTick(TickMsg tick, int subscriptionID)
    {
      Price = tick.Price;
      Volume = tick.Volume;
      // Unlike the generic stored items, the timestamp comes from the tick itself and not from the
      // current time.
      Timestamp = tick.TimestampUtc;
      ExchangeID = 0;
      Exchange = null;
      SubscriptionID = subscriptionID;
    }

    public override IMsg Response
    {
      get
      {
        return ToDataTicks();
      }
    }

    TicksMsg ToDataTicks()
    {
      return new TicksMsg
         {
           SubscriptionID = SubscriptionID,
           Ticks = new List<TickMsg>
             {
               ToDataTick()
             }
         };
    }
    
    public TickMsg ToDataTick()
    {
      return new TickMsg
               {
                 Price = Price,
                 Volume = Volume,
                 TimestampUtc = Timestamp
               };
    }
  }
}
