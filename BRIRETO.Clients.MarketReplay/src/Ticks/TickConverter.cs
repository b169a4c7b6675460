/*
 * Lazily casts each element of a concrete tick sequence to ICustomTick as the result is
 * enumerated.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Clients.MarketReplay.Ticks
{
  internal static class TickConverter<T> where T : ICustomTick
  {
    public static IEnumerable<ICustomTick> Convert(IEnumerable<T> source)
    {
      return source.Select(item => (ICustomTick)item);
    }
  }
}
