/*
 * A list view that ties sessions, their list type and their column view together.
 */
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.MarketReplay.UI
{
  internal class SessionListView : ExtListView<SessionDescription, SessionList, SessionView>
  {
  }
}
