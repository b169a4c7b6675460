/*
 * Orders session descriptions by ascending Timestamp for the session list and its view column.
 */
using System.Collections.Generic;

namespace BRIRETO.Clients.MarketReplay.UI
{
  internal class SessionComparer : IComparer<SessionDescription>
  {
    public int Compare(SessionDescription x, SessionDescription y)
    {
      return x.Timestamp.CompareTo(y.Timestamp);
    }
  }

}
