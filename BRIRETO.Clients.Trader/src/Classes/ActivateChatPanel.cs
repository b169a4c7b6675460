using BRIRETO.Clients.WinForms.Panels.Chat;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.Trader.Classes
{
    /// <summary>Brings up the chat panel (the status bar's chat item).</summary>
    public class ActivateChatPanel
    {
        public void Activate() => ViewManager.Manager.Activate<ChatPanel>();
    }
}
