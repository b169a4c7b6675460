/*
 * A session collection kept in timestamp order by SessionComparer.
 */
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.MarketReplay.UI
{
  internal class SessionList : ExtList<SessionDescription>
  {
    public SessionList() : base(new SessionComparer())
    {
    }
  }
}
