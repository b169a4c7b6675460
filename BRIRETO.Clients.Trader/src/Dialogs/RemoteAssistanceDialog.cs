using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.Trader.Dialogs
{
    /// <summary>Asks the user whether to start a Windows Remote Assistance session for the support team.</summary>
    internal static class RemoteAssistanceDialog
    {
        public static bool ShowRemoteAssistance() =>
            MessageDialog.Confirm(OwnerStyle.MainForm,
                Resources.Localize("Remote assistance lets a support engineer see your screen and help you. Start it now?"),
                Resources.Localize("Remote Assistance"), true);
    }
}
