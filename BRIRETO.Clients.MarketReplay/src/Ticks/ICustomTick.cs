/*
 * Items that expose a replay response and one rebuilt TickMsg.
 */
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Subscriptions;

namespace BRIRETO.Clients.MarketReplay.Ticks
{
  internal interface ICustomTick
  {
    IMsg Response { get; }
    TickMsg ToDataTick();
  }
}
